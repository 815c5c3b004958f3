using Newtonsoft.Json;
using ZalmeDex.ApiConnections;
using ZalmeDex.Constants;
using ZalmeDex.Model;
using ZalmeDex.Pages;
using ZalmeDex.Services;
using ZalmeDex.SQlite;
using ZalmeDex.Sqlite_Model;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class Facility
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
