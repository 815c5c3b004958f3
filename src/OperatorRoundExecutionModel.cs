/*
 * Models one execution of an operator round and the rows shown while it is filled in.
 * OperatorRoundExecutionModel links to its round, holds rows as RoundItem objects and keeps
 * earlier executions in three separate lists. A RoundItem stands for one piece of equipment with
 * its tag and its RoundItems rows, each with a reading in data and a comment. Both row types raise
 * PropertyChanged from chosen setters, so bound views refresh when those values change.
 * operatorRoundStatus records a past execution, and PersonResponsible describes a user by names
 * and email.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ZalmeDex
{
    /// <summary>
    /// The instance is itself an ObservableCollection of RoundItem and also exposes a separate
    /// items collection. Adding to one does not change the other, so code that reads rows must use
    /// the same one that was filled.
    /// </summary>
    public class OperatorRoundExecutionModel : ObservableCollection<RoundItem>, INotifyPropertyChanged
    {
        public OperatorRoundModel round { get; set; }

        /// <summary>
        /// These are plain auto-properties, so changing them raises no PropertyChanged even though
        /// the class declares the interface.
        /// </summary>
        public string id { get; set; }
        public string documentType => "OperatorRoundExecution";
        public string status { get; set; }
        public ObservableCollection<RoundItem> items { get; set; } = new ObservableCollection<RoundItem>();
        public string executedBy { get; set; }
        public string executionDatetime { get; set; }
        public string dateCreated { get; set; }
        public string executedDatePreset { get; set; }
        public bool isPastDueRound { get; set; }

        /// <summary>
        /// A list of row lists, one inner list per entry. previousRoundExecutedBy and
        /// previousRoundExecutionDatetime are separate lists, and any matching by index is left to
        /// the code that fills all three.
        /// </summary>
        public List<List<RoundItems>> previousRoundItems { get; set; } = new List<List<RoundItems>>();
        public List<string> previousRoundExecutedBy { get; set; } = new List<string>();
        public List<string> previousRoundExecutionDatetime { get; set; } = new List<string>();
        public List<string> channels { get; set; } = new List<string>();
    }

    /// <summary>
    /// Describes a user by user name, id, first and last name, email and display name, with no
    /// checks on any of them.
    /// </summary>
    public class PersonResponsible
    {
        public string userName { get; set; }
        public string id { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string displayName { get; set; }
    }
    /// <summary>
    /// One row of a round. Only data and comment notify on change; index, item, actionItem,
    /// actionitemindex and actionItems are plain properties and raise nothing.
    /// </summary>
    public class RoundItems : INotifyPropertyChanged
    {
        private string _data;
        private string _comment;
        public int index { get; set; }
        public string item { get; set; }
        public string data
        {
            get
            {
                return _data;
            }
            set
            {
                // String inequality compares contents, so setting the same text again raises
                // nothing. The field changes before the event, so handlers see the new value.
                if (_data != value)
                {
                    _data = value;
                    OnPropertyChanged(nameof(data));
                }
            }
        }
        public string comment
        {
            get
            {
                return _comment;
            }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged(nameof(comment));
                }
            }
        }
        public string actionItem { get; set; }
        public int actionitemindex { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Starts empty, so a row can collect action items without a null check.
        /// </summary>
        public List<string> actionItems { get; set; } = new List<string>();
    }
    public class GeneralDesc
    {
        public string text { get; set; }
    }
    public class SpecialtyDesc
    {
        public string genDescription { get; set; }
    }
    public class CriticalandnonCriticalDesc
    {
        public string description { get; set; }
    }
    /// <summary>
    /// The equipment-level row. equipmentName, itemType, the out-of-service flags, the image source
    /// and visiable raise PropertyChanged on change, while RoundItemindex, itemTag, items, text,
    /// areaName and itemtagLabel do not.
    /// </summary>
    public class RoundItem : INotifyPropertyChanged
    {
        private bool _visiable;
        /// <summary>
        /// No property in this class reads or writes this colour field.
        /// </summary>
        private Xamarin.Forms.Color _color;
        private string _equipmentName;
        private string _itemType;
        private bool _isvisibleOutofserviceandoffstck;
        private bool _IsOutofserviceImage;
        private bool _IsOutofservice;
        /// <summary>
        /// This backing field is public, so writing it directly skips the change notification
        /// raised by the IsOutofserviceImageSource setter.
        /// </summary>
        public string _IsOutofserviceImageSource;
        public int RoundItemindex { get; set; }
        /// <summary>
        /// Has no initializer, so itemTag is null until assigned.
        /// </summary>
        public ItemTag itemTag { get; set; }
        public List<RoundItems> items { get; set; } = new List<RoundItems>();
        public string text { get; set; }
        public string equipmentName
        {
            get
            {
                return _equipmentName;
            }
            set
            {
                if (_equipmentName != value)
                {
                    _equipmentName = value;
                    OnPropertyChanged(nameof(equipmentName));
                }
            }
        }
        public string itemType
        {
            get
            {
                return _itemType;
            }
            set
            {
                if (_itemType != value)
                {
                    _itemType = value;
                    OnPropertyChanged(nameof(itemType));
                }
            }
        }
        public string areaName { get; set; }
        public string itemtagLabel { get; set; }
        public bool isvisibleOutofserviceandoffstck
        {
            get
            {
                return _isvisibleOutofserviceandoffstck;
            }
            set
            {
                if (_isvisibleOutofserviceandoffstck != value)
                {
                    _isvisibleOutofserviceandoffstck = value;
                    OnPropertyChanged(nameof(isvisibleOutofserviceandoffstck));

                }
            }
        }

        public bool IsOutofserviceImage
        {
            get
            {
                return _IsOutofserviceImage;
            }
            set
            {
                if (_IsOutofserviceImage != value)
                {
                    _IsOutofserviceImage = value;
                    OnPropertyChanged(nameof(IsOutofserviceImage));

                }
            }
        }
        public bool IsOutofservice
        {
            get
            {
                return _IsOutofservice;
            }
            set
            {
                if (_IsOutofservice != value)
                {
                    _IsOutofservice = value;
                    OnPropertyChanged(nameof(IsOutofservice));

                }
            }
        }
        public string IsOutofserviceImageSource
        {
            get
            {
                return _IsOutofserviceImageSource;
            }
            set
            {
                if (_IsOutofserviceImageSource != value)
                {
                    _IsOutofserviceImageSource = value;
                    OnPropertyChanged(nameof(IsOutofserviceImageSource));
                }
            }
        }

        public bool visiable
        {
            get
            {
                return _visiable;
            }
            set
            {
                // Comparing before assigning means that setting the same value twice raises the
                // event only once.
                if (_visiable != value)
                {
                    _visiable = value;
                    OnPropertyChanged(nameof(visiable));

                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by every notifying setter; the null-conditional call skips raising when no
        /// handler is subscribed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// One past execution, with its date stored as a string beside the ids of the execution and the
    /// round.
    /// </summary>
    public class operatorRoundStatus
    {
        public string pastExecutionDate { get; set; }
        public string executionId { get; set; }
        public string roundId { get; set; }
    }
}
