/*
 * Defines the record for one contractor injury or illness case, and a report group that bundles
 * such records for an expandable list. ContractorInjuryOrIllnessModel holds the case fields, audit
 * fields and a channels list, with a fixed documentType of "Contractor Injury".
 * ReportContractorInjuryOrIllnessModel carries a report's name, year, index, list height and two
 * visibility flags, plus the case records in injuryOrIllnessModels. In both classes the notifying
 * setters raise PropertyChanged on every assignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalmeDex
{
    public class ContractorInjuryOrIllnessModel:INotifyPropertyChanged
    {

        /// <summary>
        /// The event starts with an empty handler, so the setters below can invoke it directly even
        /// when no view has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        /// <summary>
        /// _indexOf and _indexOf1 are public, so writing them directly skips the notification that
        /// indexOf and indexOf1 raise.
        /// </summary>
        public int _indexOf;
        public int _indexOf1;

        /// <summary>
        /// Read-only and constant, so every instance reports the same type string.
        /// </summary>
        public string documentType
        {
            get
            {
                return "Contractor Injury";
            }
        }
        public string id { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }
        public string unitId { get; set; }
        public int year { get; set; }
        public string caseNo { get; set; }
        public string dateOfCase { get; set; }
        public string nameOfInjured { get; set; }
        public string contractCompanyName { get; set; }
        public string natureOfInjuryOrIllness { get; set; }
        public bool recordable { get; set; }
        public bool lostTime { get; set; }
        public bool illness { get; set; }
        public bool fatality { get; set; }
        public string otherComments { get; set; }
        /// <summary>
        /// Nullable, so a record can carry no deletion state at all, as distinct from false.
        /// </summary>
        public bool? isDeleted { get; set; }
        public string deletedBy { get; set; }
        public string dateDeleted { get; set; }
        public string createdBy { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        /// <summary>
        /// Initialized to an empty list, so a new record never starts with null channels.
        /// </summary>
        public List<string> channels
        {
            get;
            set;
        } = new List<string>();
        public int indexOf
        {
            get { return _indexOf; }
            set
            {
                _indexOf = value;
                // Raised on every assignment, even when the value does not change.
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(indexOf)));
            }
        }
        public int indexOf1
        {
            get { return _indexOf1; }
            set
            {
                _indexOf1 = value;
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(indexOf1)));
            }
        }


    }
    public class ReportContractorInjuryOrIllnessModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The same empty-handler default lets every setter below raise the event without a null
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        /// <summary>
        /// These backing fields are public, and assigning them directly raises no change event.
        /// </summary>
        public double _heightOfList;
        public int _Index;
        public string _ReportName;
        public int _YearOfRecord;
        public bool _isExpand;
        public bool _isvisiblecounto;
        public bool _isvisiblecount;
        public string _isExpandImage;
        public double heightOfList
        {
            get { return _heightOfList; }

            set
            {
                _heightOfList = value;
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(heightOfList)));
            }
        }
        public int Index
        {
            get { return _Index; }

            set
            {
                _Index = value;
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(Index)));
            }
        }
        public string ReportName
        {
            get { return _ReportName; }

            set
            {
                _ReportName = value;
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(ReportName)));
            }
        }
        public int YearOfRecord
        {
            get { return _YearOfRecord; }

            set
            {
                _YearOfRecord = value;
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(YearOfRecord)));
            }
        }
        public bool isExpand
        {
            get { return _isExpand; }

            set
            {
                // isExpandImage is also announced, because it is computed from isExpand and the
                // arrow must switch with the state.
                _isExpand = value;
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(isExpand)));
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(isExpandImage)));
            }
        }
        /// <summary>
        /// A plain auto-property: replacing the list or changing its contents raises no event.
        /// </summary>
        public List<ContractorInjuryOrIllnessModel> injuryOrIllnessModels { get; set; }
        public bool isvisiblecounto
        {
            get { return _isvisiblecounto; }

            set
            {
                _isvisiblecounto = value;
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(isvisiblecounto)));
            }
        }
        public bool isvisiblecount
        {
            get { return _isvisiblecount; }

            set
            {
                _isvisiblecount = value;
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(isvisiblecount)));
            }
        }
        /// <summary>
        /// Recomputed on each read: the up arrow when expanded, the down arrow when collapsed.
        /// </summary>
        public string isExpandImage
        {
            get
            {
                if (isExpand)
                {
                    return "icon_arrow_up.png";
                }
                else
                {
                    return "icon_arrow_down.png";
                }
            }
        }
    }
}
