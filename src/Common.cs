/*
 * Holds shared helpers and static state: a connectivity check, an app-wide step list, signature
 * and image values, and a simple id/key/Name record.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using RestSharp;
using Newtonsoft.Json;
using Plugin.Connectivity;


namespace ZalmeDex
{
    public class Common
    {
        
        public bool InternetConnectivity()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Static, so a single list is shared across the app rather than one per Common instance.
        /// </summary>
        public static List<Steps> steps { get; set; } = new List<Steps>();


        public static string Signature_Path = "";
        public static ImageSource selectedimagepath = "";
    }

    public class NotOnApprovedList
    {
        public string id { get; set; }
        public string key { get; set; }
        public string Name { get; set; }
    }
}
