using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalmeDex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Services;
using Color = System.Drawing.Color;

namespace ZalmeDex
{
    public partial class PSIHeatExchanger : ContentPage
    {
        private string getHtmlstring(List<FieldModel> fieldsdata)
        {
            string tcss_col_2 = null;
            string responseconverttoString = "";
            try
            {
                responseconverttoString = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);
                tcss_col_2 = "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + responseconverttoString + " </ table ></ body ></ html >";
            }
            catch (Exception)
            {


            }
            return tcss_col_2;
        }

        private string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            string tcss_col_2 = null;
            string valuetostring = "";
            string valuefromset = "";
            StringBuilder builder = new StringBuilder();

            string row = "<tr><td align=\"left\"> " + valuetostring + "</td><td align=\"left\"> " + valuefromset + "</td></tr>";
            try
            {
                foreach (FieldModel model in models)
                {
                    valuetostring = model.fieldname;
                    valuefromset = model.value;
                    row = "<tr><td align=\"left\"> " + valuetostring + "</td><td align=\"left\"> " + valuefromset + "</td></tr>";
                    builder.Append(row);
                    tcss_col_2 = builder.ToString();
                }

            }
            catch { }

            return tcss_col_2;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            lblHeatExchanger_pAndid.Text = "P&ID: ";

            #region Connection
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
#if false // AlertHelper exists nowhere; the page's own PageLoadAsync (PSIHeatExchanger.Templates.cs) shows the offline banner and restarts replication
                await AlertHelper.CreateConnectionChangedAlert(true);
#endif
                PageLoadAsync();
            });
            #endregion
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
