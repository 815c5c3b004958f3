/*
 * Builds an HTML table string from a list of field name/value pairs and shows or hides an offline
 * indicator when the page appears. getHtmlstring wraps the rows made by
 * getAdditionalsfieldsHtmlRowsDataAsHtmlString in a styled HTML document. OnAppearing subscribes
 * to the app's "OnConnectionChanged" message, and OnDisappearing removes that subscription.
 */
namespace ZalmeDex;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using ZalmeDex.Views;
using Device = Xamarin.Forms.Device;
using ZalmeDex;
using Newtonsoft.Json;

public partial class PSIEvaporatorCondenser : ContentPage
{
    private string getHtmlstring(List<FieldModel> fieldsdata)
    {
        string html = null;
        string x = "";
        string text = string.Empty;
        try
        {
            switch (Device.OS)
            {
            }

            x = this.getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);
            html = @"<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + x + " </ table ></ body ></ html >";
        }
        catch (Exception e)
        {
        }

        // html stays null if an exception occurs before it is assigned.
        return html;
    }

    /// <summary>
    /// Adds one &lt;tr&gt; per field, in list order, and inserts names and values without escaping.
    /// An empty list returns null, because the result is only set inside the loop; the caller's
    /// concatenation then treats it as an empty string.
    /// </summary>
    private string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
    {
        string additionalfieldrowsdata = null;
        string fieldname = "";
        string value = "";
        StringBuilder builder = new StringBuilder();
        string row = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + value + "</td></tr>";
        try
        {
            foreach (FieldModel cf in models)
            {
                fieldname = cf.fieldname;
                value = cf.value;
                row = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + value + "</td></tr>";
                builder.Append(row);
                // The text is copied after each row, so a failure partway through still returns
                // the rows built so far.
                additionalfieldrowsdata = builder.ToString();
            }
        }
        catch
        {
        }

        return additionalfieldrowsdata;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        this.lblCon_pandid.Text = "P&ID: ";
        // The indicator shows the connection state at the moment the page appears.
        if (CrossConnectivity.Current.IsConnected)
        {
            this.test.IsVisible = false;
        }
        else
        {
            this.test.IsVisible = true;
        }

        MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
        {
        });
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Removes the subscription made in OnAppearing so the hidden page stops receiving the
        // message.
        MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
    }
}
