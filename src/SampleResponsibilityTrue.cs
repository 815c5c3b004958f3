/*
 * A frame, set up by InitializeComponent in its constructor, whose heading text and sign button
 * are switched between two states through TrueValue.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SampleResponsibilityTrue : Frame
    {
        public SampleResponsibilityTrue()
        {
            InitializeComponent();
        }

        /// <summary>
        /// true shows btnSign under the heading "Sign"; false hides it under "Responsibility". Each
        /// call sets both, so the latest call decides.
        /// </summary>
        public void TrueValue(bool status)
        {
            if (status)
            {
                Title.Text = "Sign";
                btnSign.IsVisible = true;
            }
            else
            {
                Title.Text = "Responsibility";
                btnSign.IsVisible = false;
            }
        }
    }
}
