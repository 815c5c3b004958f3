/*
 * Holds one expandable group of operator round executions for a bound list, labelled by title,
 * facility, process and item count. The display strings are computed on read from Title,
 * FacilityName, ProcessName and ListitemCount. Expanded and heightOfList raise PropertyChanged so
 * a bound view can switch the icon and the list height. The executions themselves sit in AllItems,
 * which this class only stores.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalmeDex
{
    public class OperatorRoundsGroup : INotifyPropertyChanged
    {
        public string Title { get; set; }
        public string FacilityName { get; set; }
        public string ProcessName { get; set; }
        public string TitleWithItemCount
        {
            get
            {
                return string.Format("{0}", Title);
            }
        }
        public string ShortName
        {
            get
            {
                // The format uses only the first argument, so ProcessName and ListitemCount are
                // passed but ignored here. The process name and count appear in ShortNameItemCount
                // instead.
                return string.Format("Facility: {0}\n", FacilityName, ProcessName, ListitemCount); ;
            }
        }
        public string ShortNameItemCount
        {
            get
            {
                return string.Format("Process: {0} ({1})", ProcessName, ListitemCount);
            }
        }
        public string Color1
        {
            get;
            set;
        }
        bool _expanded;
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                // Only a real change notifies, and StateIcon is announced alongside Expanded
                // because it is derived from it.
                if (_expanded != value)
                {
                    _expanded = value;
                    OnPropertyChanged("Expanded");
                    OnPropertyChanged("StateIcon");
                }
            }
        }

        public string StateIcon => Expanded ? "collapsed_blue.png" : "expanded_blue.png";

        public int ListitemCount
        {
            get;
            set;
        }
        /// <summary>
        /// _heightOfList is public, so assigning it directly skips the heightOfList notification.
        /// </summary>
        public double _heightOfList;
        public double heightOfList
        {
            get { return _heightOfList; }
            set
            {
                _heightOfList = value;
                OnPropertyChanged("heightOfList");
            }
        }
        public OperatorRoundsGroup(string title, string facilityName, string processName, string colorname, double height, bool expanded = false)
        {
            Title = title;
            FacilityName = facilityName;
            ProcessName = processName;
            Color1 = colorname;
            heightOfList = height;
            // Assigned last. Because the field starts false, passing false raises no event.
            Expanded = expanded;
        }

        /// <summary>
        /// Replacing AllItems raises no event, and this class does not keep ListitemCount in step
        /// with the list.
        /// </summary>
        public List<OperatorRoundExecutionModel> AllItems
        {
            get;
            set;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    

}
