/*
 * Part of the PSICompressor page: it turns field name/value pairs into HTML table rows, and while
 * the page is shown it keeps "test" visible only when the device reports no connection.
 * OnAppearing sets the starting visibility and subscribes to the App's connection-change message,
 * and OnDisappearing removes that subscription, so the two must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DLToolkit.Forms.Controls;
using ZalmeDex.Models;
using ZalmeDex.Services;
using ZalmeDex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeDex;
using Plugin.Connectivity;
using XLabs.Ioc;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms.PlatformConfiguration;
using ZalmeDex.Helpers;

namespace ZalmeDex
{
    public partial class PSICompressor : ContentPage
    {

        string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            // Stays null for an empty list, and also for a null list, because the foreach throws
            // and the catch returns this value; callers get null rather than an empty string.
            string htmlRowsData = null;

            string fieldname = "";
            string value = "";

            StringBuilder htmlRowsDataStringBuilder = new StringBuilder();


            string textrow = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + value + "</td></tr>";


            try
            {
                foreach (FieldModel newmodel in models)
                {


                    fieldname = newmodel.fieldname;
                    value = newmodel.value;
                    textrow = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + value + "</td></tr>";

                    htmlRowsDataStringBuilder.Append(textrow);
                    // Refreshed after every row, so if a later row throws, the rows built up to
                    // that point are returned.
                    htmlRowsData = htmlRowsDataStringBuilder.ToString();

                }
            }
            catch { }
            return htmlRowsData;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            lblcompressor_pandid.Text = "P&ID: ";

            if (CrossConnectivity.Current.IsConnected)
                test.IsVisible = false;
            else
                test.IsVisible = true;

            // Subscribed on each appearance; the matching unsubscribe in OnDisappearing keeps
            // handlers from piling up over repeated visits.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    test.IsVisible = true;

                }
                else
                    test.IsVisible = false;

            });

           
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
         
    }
}
