/*
 * Restarts Couchbase replication when the device is online and the shared
 * AppData.ReplicationStatus is "Stopped", "Offline" or "Error". Each of the three branches loads
 * the stored login, copies its sgurl into AppData.sgurl and starts the replicator with the saved
 * username and password. Any exception is swallowed, and the method returns true in every case.
 */
using System;
using Plugin.Connectivity;

namespace ZalmeDex
{
    public class CheckConnectionAndCouchbase
    {
        public static bool CheckContinuouslyConnectionAndCouchbase()
        {
            LoginInfoDataAccess _loginInfoDataAccess = new LoginInfoDataAccess();
            Boolean isInternetconneciton = false;
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    isInternetconneciton = true;
                }
                else
                {
                    isInternetconneciton = false;
                }
                if (isInternetconneciton == true)
                {
                    // The status is compared as an exact string. Any other status leaves
                    // replication alone.
                    if (AppData.ReplicationStatus == "Stopped")
                    {
                        LoginInfo loginInfo = _loginInfoDataAccess.GetLoginInfo();
                        // With no stored login nothing is started, and the method still returns
                        // true.
                        if (loginInfo != null)
                        {
                            // In each of the three branches, sgurl is written before
                            // startCBReplicator is called.
                            AppData.sgurl = loginInfo.sgurl;
                            CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                        }

                    }
                    else if (AppData.ReplicationStatus == "Offline")
                    {
                        LoginInfo loginInfo = _loginInfoDataAccess.GetLoginInfo();
                        if (loginInfo != null)
                        {
                            AppData.sgurl = loginInfo.sgurl;
                            CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                        }
                    }
                    else if (AppData.ReplicationStatus == "Error")
                    {
                        LoginInfo loginInfo = _loginInfoDataAccess.GetLoginInfo();
                        if (loginInfo != null)
                        {
                            AppData.sgurl = loginInfo.sgurl;
                            CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                        }
                    }
                    

                }
            }
            catch (Exception)
            {
            }
            // This line is reached after a restart, after no branch ran and after a caught
            // exception alike.
            return true;
        }
    }
}
