/*
 * Defines two SQLite row types mapped with sqlite-net attributes: LoginInfo, stored in the
 * LoginInfo table with user, server, bucket, role, company and facility fields, and Credentials,
 * stored in the Login table with only a user name and password. Both raise PropertyChanged from
 * every setter so bound views refresh, and both use Id as the primary key, which the data-access
 * classes query for the value 1.
 */
using System.ComponentModel;
using SQLite;

namespace ZalmeDex
{
    [Table("LoginInfo")]
    public class LoginInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// NotNull with PrimaryKey makes Id the row key; Update and Delete locate the row by this
        /// value.
        /// </summary>
        [NotNull, PrimaryKey]
        public int Id { get { return _id; } set { _id = value; OnPropertyChanged("Id"); } }
        public string userid { get { return _userid; } set { _userid = value; OnPropertyChanged("userid"); } }
        public string app_version { get { return _app_version; } set { _app_version = value; OnPropertyChanged("app_version"); } }
        public string sgurl { get { return _sgurl; } set { _sgurl = value; OnPropertyChanged("sgurl"); } }
        public string cbbucket { get { return _cbbucket; } set { _cbbucket = value; OnPropertyChanged("cbbucket"); } }
        public string username { get { return _username; } set { _username = value; OnPropertyChanged("username"); } }
        public string roleid { get { return _roleid; } set { _roleid = value; OnPropertyChanged("roleid"); } }
        public string rolename { get { return _rolename; } set { _rolename = value; OnPropertyChanged("rolename"); } }
        public string companyid { get { return _companyid; } set { _companyid = value; OnPropertyChanged("companyid"); } }
        public string companyname { get { return _companyname; } set { _companyname = value; OnPropertyChanged("companyname"); } }
        public string facilityid { get { return _facilityid; } set { _facilityid = value; OnPropertyChanged("facilityid"); } }
        public string facilityname { get { return _facilityname; } set { _facilityname = value; OnPropertyChanged("facilityname"); } }
        public string password { get { return _password; } set { _password = value; OnPropertyChanged("password"); } }
        private int _id;
        /// <summary>
        /// Backing fields hold the values; the properties wrap them only to raise change
        /// notifications.
        /// </summary>
        private string _userid, _app_version, _sgurl, _cbbucket, _username, _roleid, _rolename, _companyid, _companyname, _facilityid, _facilityname, _password;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event with the given property name; with no subscribers the null-conditional
        /// call does nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Maps to the table named Login, not Credentials, so the database table name differs from the
    /// class name.
    /// </summary>
    [Table("Login")]
    public class Credentials : INotifyPropertyChanged
    {
        /// <summary>
        /// CredentialsDataAccess always writes this as 1, so repeated saves replace the same row.
        /// </summary>
        [NotNull, PrimaryKey]
        public int Id { get { return _id; } set { _id = value; OnPropertyChanged("Id"); } }
        public string UserName { get { return _userName; } set { _userName = value; OnPropertyChanged("UserName"); } }
        public string Password { get { return _password; } set { _password = value; OnPropertyChanged("Password"); } }

        private int _id;
        private string _userName;
        private string _password;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
