/*
 * Holds a page that lists HTML snippets, each shown in its own AutoWebView, with a button handler
 * that restarts Couchbase replication, plus a converter that shortens text for bindings. The
 * handler checks connectivity, shows a loading dialog, reads the login row stored locally through
 * LoginInfoDataAccess, and passes its URL and credentials on to AppData and CouchbaseReplicator;
 * the dialog is dismissed in a finally block.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Plugin.Connectivity;
using ZalmeDex.CustomControl;
using XF.Material.Forms.UI.Dialogs;
using System.Runtime.ExceptionServices;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Critical_NonCriticalcauseeffects : ContentPage
    {

        public Critical_NonCriticalcauseeffects()
        {
            InitializeComponent();
            webViewMultipleEffects.ItemTemplate = new DataTemplate(() =>
            {
                // The "." binding path binds Html to the list item itself, so each item is taken
                // as the HTML text to display.
                HtmlWebViewSource effectSource = new HtmlWebViewSource();
                effectSource.SetBinding(HtmlWebViewSource.HtmlProperty, ".");
                AutoWebView effectWebView = new AutoWebView();
                effectWebView.Source = effectSource;
                Grid effectGrid = new Grid();
                effectGrid.Children.Add(effectWebView);
                return new ViewCell { View = effectGrid };
            });
        }
        private async void Button_Clicked_2(object sender, EventArgs e)
        {
            try
            {
                LoginInfoDataAccess mLoginInfoDataAccess = new LoginInfoDataAccess();
                // Without a connection the handler skips all work and only makes test visible.
                if (CrossConnectivity.Current.IsConnected)
                {
                    IMaterialModalPage modal = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                    try
                    {
                        test.IsVisible = false;

                        // The three branches Stopped, Offline and Error do the same thing; any
                        // other status value leaves replication untouched.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            LoginInfo loginInfo = mLoginInfoDataAccess.GetLoginInfo();
                            if (loginInfo != null)
                            {

                                // AppData.sgurl is set from the stored row before the replicator
                                // is started; with no stored login row nothing is started.
                                AppData.sgurl = loginInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }

                        }

                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            LoginInfo loginInfo = mLoginInfoDataAccess.GetLoginInfo();
                            if (loginInfo != null)
                            {

                                AppData.sgurl = loginInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }
                        }

                        else if (AppData.ReplicationStatus == "Error")
                        {
                            LoginInfo loginInfo = mLoginInfoDataAccess.GetLoginInfo();
                            if (loginInfo != null)
                            {

                                AppData.sgurl = loginInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }

                        }
                    }

                    catch (Exception ex) { }
                    finally
                    {
                       
                        // Dismissing in finally closes the dialog even when reading the login row
                        // or starting the replicator throws.
                        await modal.DismissAsync();
                    }
                }
                else
                {
                    test.IsVisible = true;
                }
                mLoginInfoDataAccess = null;
            }
            catch (Exception ex) { }

        }
    }

    /// <summary>
    /// Shortens a bound value's text to at most its first 10 characters; for example a 19-character
    /// string becomes its first 10, while a 7-character string comes back unchanged.
    /// </summary>
    public class DateTruncateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value makes ToString throw; the catch logs the message and returns null.
            try
            {
                if (value.ToString().Length > 10)
                {
                    return value.ToString().Substring(0, 10);
                }
                else
                {
                    return value.ToString();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("DateTruncateConverter:Convert: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Only one-way bindings are supported; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
