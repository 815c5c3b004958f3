/*
 * Defines the row of the SQLite table ContractorDashboard, which links a client company, a
 * contractor company and a facility with status, email and category data. Each property pairs a
 * private backing field with a setter that stores the value and then raises PropertyChanged with
 * the property's name, so bound views refresh on every assignment. AutoId is the table's key.
 */
using SQLite;
using System.ComponentModel;

namespace ZalmeDex.DBModels
{
    /// <summary>
    /// The attribute fixes the table name, so renaming the class does not rename the stored table.
    /// sqlite-net maps public properties, not fields, so the backing fields below are not columns.
    /// </summary>
    [Table("ContractorDashboard")]
    public class ContractorDashboardDBModel: INotifyPropertyChanged
    {
        private int _autoId;
        private string _clientCompanyId;
        private string _SOLRENEXFacilityId;
        private string _SOLRENEXCompanyId;
        private string _userId;
        private string _clientCompanyName;
        private string _contractorcompanyid;
        private string _contractorcompanyname;        
        public string _facilityid;
        private string _facilityName;
        private string _status;
        private string _cust_email;
        private string _catCodesSetByClientJSON;
        private string _categoryName;
        /// <summary>
        /// Starts with an empty handler so the setters can raise the event without a null check,
        /// even when nothing has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        #region "DB Table Variables:"
        /// <summary>
        /// SQLite assigns this value on insert, so new rows need not set it.
        /// </summary>
        [NotNull] [PrimaryKey] [AutoIncrement]
        public int AutoId {
            get { return _autoId; }
            // The setter raises PropertyChanged even when the value is unchanged. The string
            // passed to each event must match the property name exactly, mixed casing included, or
            // bindings on that property will not update.
            set { _autoId = value; PropertyChanged(this, new PropertyChangedEventArgs("AutoId")); }
        }
        public string clientCompanyId {
            get { return _clientCompanyId; }
            set { _clientCompanyId = value; PropertyChanged(this, new PropertyChangedEventArgs("clientCompanyId")); }
        }
        public string SOLRENEXFacilityId {
            get { return _SOLRENEXFacilityId; }
            set { _SOLRENEXFacilityId = value; PropertyChanged(this, new PropertyChangedEventArgs("SOLRENEXFacilityId")); }
        }
        public string SOLRENEXCompanyId {
            get { return _SOLRENEXCompanyId; }
            set { _SOLRENEXCompanyId = value; PropertyChanged(this, new PropertyChangedEventArgs("SOLRENEXCompanyId")); }
        }
        public string UserId {
            get { return _userId; }
            set { _userId = value; PropertyChanged(this, new PropertyChangedEventArgs("UserId")); }
        }
        public string clientCompanyName {
            get { return _clientCompanyName; }
            set { _clientCompanyName = value; PropertyChanged(this, new PropertyChangedEventArgs("clientCompanyName")); }
        }
        public string contractorcompanyid {
            get { return _contractorcompanyid; }
            set { _contractorcompanyid = value; PropertyChanged(this, new PropertyChangedEventArgs("contractorcompanyid")); }
        }
        public string contractorcompanyname {
            get { return _contractorcompanyname; }
            set { _contractorcompanyname = value; PropertyChanged(this, new PropertyChangedEventArgs("contractorcompanyname")); }
        }
        public string facilityid {
            get { return _facilityid; }
            set { _facilityid = value; PropertyChanged(this, new PropertyChangedEventArgs("facilityid")); }
        }
        public string facilityName {
            get { return _facilityName; }
            set { _facilityName = value; PropertyChanged(this, new PropertyChangedEventArgs("facilityName")); }
        }
        public string status {
            get { return _status; }
            set { _status = value; PropertyChanged(this, new PropertyChangedEventArgs("status")); }
        }
        public string cust_email {
            get { return _cust_email; }
            set { _cust_email = value; PropertyChanged(this, new PropertyChangedEventArgs("cust_email")); }
        }
        /// <summary>
        /// The column holds the category codes as a single text value, so any structure inside it
        /// is up to the code that writes and reads it.
        /// </summary>
        public string catCodesSetByClientJSON {
            get { return _catCodesSetByClientJSON; }
            set { _catCodesSetByClientJSON = value; PropertyChanged(this, new PropertyChangedEventArgs("catCodesSetByClientJSON")); }
        }
        public string categoryName {
            get { return _categoryName; }
            set { _categoryName = value; PropertyChanged(this, new PropertyChangedEventArgs("categoryName")); }
        }
        #endregion

    }
}
