/*
 * Sets up the application: the constructor loads the XAML, initializes Material styling and shows
 * the Login page first. On sleep and on resume it runs the connection and Couchbase check and, on
 * Android only, stops or starts a background service obtained through DependencyService, ignoring
 * any exception. TakePicture raises the ShouldTakePicture event for whatever has subscribed to it.
 */
using ZalmeDex.Helpers;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class App : Application
    {

        /// <summary>
        /// Starts with an empty handler, so the Invoke in TakePicture works even when nothing has
        /// subscribed.
        /// </summary>
        public event Action ShouldTakePicture = delegate { };
        public App()
        {
            InitializeComponent();

            XF.Material.Forms.Material.Init(this);
            XF.Material.Forms.Material.Init(this, "Material.Configuration");

            MainPage = new Login();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            try
            {
                CheckConnectionAndCouchbase.CheckContinuouslyConnectionAndCouchbase();

                if (Device.OS == TargetPlatform.Android)
                {
                    DependencyService.Get<IServiceStartStop>().StopBackgroundService();
                }

            }
            catch (Exception) { }
        }

        // The run-time fallback that the compiled InitializeComponent (App.Resources.cs) calls when App.xaml is served at run time.
        private void __InitComponentRuntime() => global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(App));

        public void TakePicture()
        {
            ShouldTakePicture.Invoke();
        }

        /// <summary>
        /// Mirrors OnSleep: it runs the same check, but starts the Android background service again
        /// instead of stopping it.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                CheckConnectionAndCouchbase.CheckContinuouslyConnectionAndCouchbase();

                if (Device.OS == TargetPlatform.Android)
                {
                    DependencyService.Get<IServiceStartStop>().StartBackgroundService();
                }
            }
            catch (Exception) { }
        }
    }
}
