/*
 * Event handlers for the operator rounds page. Two tap handlers open PreviousRoundSwipeView for
 * the current round, showing a loading dialog while the page is pushed. The checkbox handler finds
 * the selected round in the shared AppData.OperatorRoundExecutionList by AppData.selectedOPId and
 * AppData.selectedORlocation. It then toggles one item's out-of-service state and rebinds the
 * refresh view to that round's items.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ZalmeDex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using XF.Material.Forms.UI;

using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
 public partial class OperatorRounds : ContentPage
 {
  /// <summary>
  /// Passes the current round's title, creation date, creator and frequency unit to the new page.
  /// Any exception from the push is discarded, and the finally block always dismisses the loading
  /// dialog.
  /// </summary>
  private async void _buttonTapped(object sender, EventArgs e)
  {
   var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
   try
   {
    await Navigation.PushAsync(new PreviousRoundSwipeView(opRoundExecution.round.title, opRoundExecution.round.dateCreated, opRoundExecution.round.createdBy, opRoundExecution.round.executionFrequencyUnit));
   }
   catch (Exception)
   {
   }
   finally
   {
    await loading.DismissAsync();
   }
  }

  /// <summary>
  /// Behaves the same as _buttonTapped, opening the same page with the same round fields.
  /// </summary>
  private async void previousRounddata(object sender, EventArgs e)
  {
   var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
   try
   {
    await Navigation.PushAsync(new PreviousRoundSwipeView(opRoundExecution.round.title, opRoundExecution.round.dateCreated, opRoundExecution.round.createdBy, opRoundExecution.round.executionFrequencyUnit));
   }
   catch (Exception)
   {
   }
   finally
   {
    await loading.DismissAsync();
   }
  }

  private void switchMember_CheckedChanged(object sender, EventArgs e)
  {
   OperatorRoundExecutionModel newOP = new OperatorRoundExecutionModel();
   int ind = 0;
   string isSecond = "OperatorRound";
   try
   {
    // Matches on both id and location. If nothing matches, FirstOrDefault gives null, IndexOf
    // gives -1, and the indexing below throws into the empty catch.
    newOP = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
    int i = AppData.OperatorRoundExecutionList.IndexOf(newOP);
    ind = i;
    var img = sender as ImageButton;
    // The tapped button's TabIndex is used as the item's position within the round's items, and it
    // is kept in this.index.
    var ind1 = (img.TabIndex);
    this.index = ind1;
    ICommand reloadData;
    // The image source string holds the toggle state. "unchecked_checkbox.png" means the item is
    // in service, so this branch marks it out of service.
    if (AppData.OperatorRoundExecutionList[ind].items[index].IsOutofserviceImageSource == "unchecked_checkbox.png")
    {
     if (isSecond == "OperatorRound")
     {
      // Overwrites the data and comment of every sub-item with "OOS/OFF".
      for (int i1 = 0; i1 < AppData.OperatorRoundExecutionList[ind].items[index].items.Count; i1++)
      {
       AppData.OperatorRoundExecutionList[ind].items[index].items[i1].data = "OOS/OFF";
       AppData.OperatorRoundExecutionList[ind].items[index].items[i1].comment = "OOS/OFF";
      }
      AppData.OperatorRoundExecutionList[ind].items[index].IsOutofserviceImage = true;
      AppData.OperatorRoundExecutionList[ind].items[index].IsOutofservice = true;
      AppData.OperatorRoundExecutionList[ind].items[index].IsOutofserviceImageSource = "checked_checkbox.png";
      img.Source = "checked_checkbox.png";
     }
    }
    else
    {
     if (isSecond == "OperatorRound")
     {
      // Clears only values that are "OOS/OFF" or empty, so real readings survive. For example,
      // data "12" stays "12", while "OOS/OFF" becomes "".
      for (int i1 = 0; i1 < AppData.OperatorRoundExecutionList[ind].items[index].items.Count; i1++)
      {
       if (AppData.OperatorRoundExecutionList[ind].items[index].items[i1].data == "OOS/OFF" || String.IsNullOrEmpty(AppData.OperatorRoundExecutionList[ind].items[index].items[i1].data))
       {
        AppData.OperatorRoundExecutionList[ind].items[index].items[i1].data = "";
       }
       if (AppData.OperatorRoundExecutionList[ind].items[index].items[i1].comment == "OOS/OFF" || String.IsNullOrEmpty(AppData.OperatorRoundExecutionList[ind].items[index].items[i1].comment))
       {
        AppData.OperatorRoundExecutionList[ind].items[index].items[i1].comment = "";
       }
      }
      AppData.OperatorRoundExecutionList[ind].items[index].IsOutofserviceImage = false;
      AppData.OperatorRoundExecutionList[ind].items[index].IsOutofservice = false;
      AppData.OperatorRoundExecutionList[ind].items[index].IsOutofserviceImageSource = "unchecked_checkbox.png";
      img.Source = "unchecked_checkbox.png";
     }
    }
    Title = "Operator Rounds";
    labeltitle.Text = newOP.round.title;
    // Parses the round's due date and shows it in local time in the Location label.
    Location.Text = Convert.ToDateTime(newOP.round.roundDueDate).ToLocalTime().ToString();
    refreshview.IsRefreshing = true;

    // The command captures ind, so pulling to refresh rebinds rview to that round's current items.
    reloadData = new Command(() =>
    {
     this.refreshview.IsRefreshing = true;
     this.rview.ItemsSource = AppData.OperatorRoundExecutionList[ind].items;
     this.refreshview.IsRefreshing = false;
    });
    refreshview.Command = reloadData;
    refreshview.IsRefreshing = false;
   }
   catch (Exception)
   {
   }
   finally
   {
    // Sets the refresh command again here so it is in place even when the try block threw before
    // reaching its own assignment.
    refreshview.IsRefreshing = true;

    ICommand  reloadData = new Command(() =>
    {
     this.refreshview.IsRefreshing = true;
     this.rview.ItemsSource = AppData.OperatorRoundExecutionList[ind].items;
     this.refreshview.IsRefreshing = false;
    });
    refreshview.Command = reloadData;
    refreshview.IsRefreshing = false;
   }
  }
 }
}
