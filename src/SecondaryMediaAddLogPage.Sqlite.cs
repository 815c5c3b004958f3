/*
 * Loads the secondary media and option rows for one process from SQLite and fills the form and its
 * pickers from them. The constructor sets a session ID first, then runs both queries, then copies
 * the first media row's type into the fluid field. The hardware back press is swallowed, and an
 * alert points to the close button instead. A small holder class carries a list of image sources.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZalmeDex.Models;
using ZalmeDex.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecondaryMediaAddLogPage : ContentPage
    {
        public SecondaryMediaAddLogPage(string _processID, string _processName)
        {
            this.InitializeComponent();
            CreateSessionID();
            Presenter _presenter = new Presenter();
            dbConnection = DependencyService.Get<SQLite.ISQLiteDb>();
            // The ? placeholder binds _processID as a query parameter.
            allSecondaryMedia = dbConnection.GetConnection().Query<GetSecondaryMedia_Result>("select * from secondary_media where processID=?", _processID);
            set = dbConnection.GetConnection().Query<SecondaryOption>("select * from secondary_option where processID=?", _processID);

            // Needs at least one matching media row, since indexing an empty result throws.
            txtTypeFluid.Text = allSecondaryMedia[0].type;
            txtDate.Date = DateTime.Now;
            txtProcessName.Text = _processName;
            picMultipleImages = new List<ImageSource> { };
            attachments = new List<Attachments>();
            contentType = new List<string>();
            startDate = DateTime.Now;
            endDate = DateTime.Now;
            Submit_Button_Clicked = false;
            SetValueToProcessPicker();
            SetValueToEquipmentPicker();
            SetValueToTagNumPicker();
            SetValueToActionPicker();
        }

        protected override bool OnBackButtonPressed()
        {
            DisplayAlert("Alert!", "Please use close button!", "OK");
            // Returning true marks the press as handled, so the page is not popped.
            return true;
        }

        public void CreateSessionID()
        {
            // Two pages created within the same millisecond would get the same ID.
            sessionID = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
        }
    }

    public class BindingContextClass
    {
        public List<ImageSource> imageSource { get; set; }

        public BindingContextClass()
        {
            imageSource = new List<ImageSource> { };
        }
    }
}
