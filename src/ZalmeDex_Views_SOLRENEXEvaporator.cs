using System;
using Xamarin.Forms;
using FlowListView = DLToolkit.Forms.Controls.FlowListView;

namespace ZalmeDex
{
    public partial class PSIEvaporator : ContentPage
    {
        /// <summary>
        /// Sets test's visibility from the connection now, then again on each "OnConnectionChanged"
        /// message until OnDisappearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            lblEvaporator_Pid.Text = "P&ID: ";

            // Check current network connection and view.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected == true)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            // Subscribe to network connection changed in App.xaml.cs, and fire the function to check if user has internet access to the site
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async sender =>
            {
                // Check if the internet connection is connected.  If it's not connected, display No Internet Connectivity.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected == true)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the Subscribe in OnAppearing, so the handler does not touch this page's
            // test element while it is hidden.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
