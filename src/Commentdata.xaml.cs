/*
 * Lets the user view and edit the comment of one step inside an operator-round item, working
 * directly on the shared AppData.OperatorRoundExecutionList. The constructor finds the selected
 * round and loads the step's comment into the Comment field. savecomment writes the text back and
 * returns to the previous page. While the page is visible, it shows the test element when offline
 * and restarts Couchbase replication when the connection comes back.
 */
using System;
using System.Linq;
using System.CodeDom.Compiler;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Data;
using Plugin.Media.Abstractions;
using Plugin.Media;

using System.Net.NetworkInformation;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using XF.Material.Forms.UI.Dialogs;
using static XF.Material.Forms.Material;
using XF.Material.Forms.Resources;
using XF.Material.Forms.UI;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Commentdata : ContentPage
    {
        /// <summary>
        /// Position of the selected round in AppData.OperatorRoundExecutionList. Together with
        /// indexid (the item) and itemid (the step within that item), it addresses the comment
        /// being edited.
        /// </summary>
        public int ind;
        private int itemid;
		private int indexid;
        OperatorRoundExecutionModel opRoundExecution = new OperatorRoundExecutionModel();
        string type_name = "";
        public Commentdata(string taskId, int step, string typename, int index)
        {
            // The round must match both AppData.selectedOPId and AppData.selectedORlocation; if
            // several rounds match, the first one wins.
            opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => AppData.selectedOPId == s.round.id && AppData.selectedORlocation == s.round.location).FirstOrDefault();

            // All later reads and writes go through the list by this index rather than through
            // opRoundExecution.
            var a = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);

            ind = a;
            type_name = typename;
            itemid = step;
			indexid = index;
            InitializeComponent();

            // For an out-of-service item, the step comment is set to "OOS/OFF" in the shared list
            // itself, so the stored value changes even if the user leaves without saving.
            if (AppData.OperatorRoundExecutionList[ind].items[indexid].IsOutofservice)
            {
                AppData.OperatorRoundExecutionList[ind].items[indexid].items[itemid].comment = "OOS/OFF";
                Comment.Text = AppData.OperatorRoundExecutionList[ind].items[indexid].items[itemid].comment;
            }
            else
            {
                Comment.Text = AppData.OperatorRoundExecutionList[ind].items[indexid].items[itemid].comment;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sets the starting state of the offline indicator: test is shown only while there is
            // no connection.
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            // The handler stays registered until OnDisappearing, so connection changes are handled
            // only while this page is on screen.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (App sender) =>
            {
                try
                {
                    LoginInfoDataAccess local_ds = new LoginInfoDataAccess();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        var d = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                        try
                        {
                            test.IsVisible = false;
                            // Replication is restarted from the stored login only when its status
                            // is Stopped, Offline or Error; any other status leaves it running as
                            // is. The sgurl is set before each start so the replicator uses the
                            // saved address.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                var userdata = local_ds.GetLoginInfo();

                                if (userdata != null)
                                {
                                    AppData.sgurl = userdata.sgurl;
                                    CouchbaseReplicator.startCBReplicator(userdata.username, userdata.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                var userdata = local_ds.GetLoginInfo();

                                if (userdata != null)
                                {
                                    AppData.sgurl = userdata.sgurl;
                                    CouchbaseReplicator.startCBReplicator(userdata.username, userdata.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                var userdata = local_ds.GetLoginInfo();

                                if (userdata != null)
                                {
                                    AppData.sgurl = userdata.sgurl;
                                    CouchbaseReplicator.startCBReplicator(userdata.username, userdata.password);
                                }
                            }

                        }
                        catch (Exception ex)
                        {

                        }
                        finally
                        {
                            // Dismissing in finally closes the loading dialog even when restarting
                            // replication throws.
                            await d.DismissAsync();
                        }

                    }
                    else
                    {
                        test.IsVisible = true;
                    }
                    local_ds = null;
                }
                catch (Exception ex)
                {

                }

            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the Subscribe in OnAppearing, so showing the page again does not stack a
            // second handler.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
         

        private void savecomment(object sender, EventArgs e)
        {
            
            // Only the OperatorRound type writes the edited text back; for any other type_name the
            // page closes without saving.
            if (type_name == "OperatorRound")
            {
                 AppData.OperatorRoundExecutionList[ind].items[indexid].items[itemid].comment = Comment.Text;
            }
            Navigation.PopAsync();
        }
    }
}
