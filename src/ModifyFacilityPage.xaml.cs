/*
 * Pairs a facility's id and name, both strings, with no logic.
 */
using Newtonsoft.Json;
using ZalmeDex.Services;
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
