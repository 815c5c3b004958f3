/*
 * A list cell that, when created, looks up the round execution matching the globally selected
 * round id and location and stores its position in the shared list. Its tap handlers read a step
 * number and an index from the tapped view's AutomationId and TabIndex and keep the step as
 * zero-based; the header tap also shows or hides the repeater grid and rotates the arrow.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;
using XLabs.Forms.Controls;
using FFImageLoading.Forms;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyViewCell : ViewCell
    {
        public int ind;
        private int currentstepsIndex { get; set; }

        #region New Code change
        private int index { set; get; }
        #endregion
        OperatorRoundExecutionModel opRoundExecution = new OperatorRoundExecutionModel();
        public MyViewCell()
        {


            InitializeComponent();

            opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();

            var index1 = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
            ind = index1;
        }

        #region Newly Added
        private void Gridheadertapped(object sender, EventArgs e)
        {
            uint time = 125;
            var tappedImage = sender as Grid;

            // AutomationId holds a one-based step number, so "3" gives currentstepsIndex 2;
            // non-numeric text makes Convert.ToInt32 throw.
            var StepsIndex = Convert.ToInt32(tappedImage.AutomationId);
            var Index = Convert.ToInt32(tappedImage.TabIndex);

            currentstepsIndex = StepsIndex - 1;
            this.index = Index;
            // Shown turns the arrow to 90 degrees and hidden turns it to -90, each over 125 ms,
            // and neither animation is awaited.
            if (!gridrepeater.IsVisible)
            {
                gridrepeater.IsVisible = true;

                ArrowImage.RotateTo(90, time);

            }
            else
            {
                ArrowImage.RotateTo(-90, time);

                gridrepeater.IsVisible = false;

            }
        }
        /// <summary>
        /// Captures the step and index in the same way as the header tap, without changing
        /// visibility.
        /// </summary>
        private void FollwupAction_Link(object sender, EventArgs e)
        {
            var tappedImage = sender as Image;

            var StepsIndex = Convert.ToInt32(tappedImage.AutomationId);
            var Index = Convert.ToInt32(tappedImage.TabIndex);

            currentstepsIndex = StepsIndex - 1;
            this.index = Index;
        }
        #endregion
    }
}
