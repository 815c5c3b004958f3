/*
 * Declares a partial App deriving from Xamarin.Forms.Application whose parameterless constructor
 * does no work.
 */
using ZalmeDex.CustomControl.RemoveErrorHanding;
using ZalmeDex.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class App : Xamarin.Forms.Application
    {
        #region Constructor
        public App()
        {
        }
        #endregion
    }
}
