/*
 * A content view with a title, a server comment label, a text entry, save and cancel buttons and a
 * validation label. Button clicks are forwarded to handlers the caller assigns after construction,
 * and a click before they are set does nothing. Each entry edit keeps the combined text of the
 * server label and the entry at no more than 500 characters and stores the kept text in
 * TextInputResult.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class ImcompleteReasonCommentPage : ContentView
    {
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        public string TextInputResult { get; set; }
        public bool IsValidationLabelVisible
        {
            get { return (bool)GetValue(IsValidationLabelVisibleProperty); }
            set { SetValue(IsValidationLabelVisibleProperty, value); }
        }

        /// <summary>
        /// The change callback copies the new value onto ValidationLabel.IsVisible, so binding this
        /// property shows or hides the message; the default is false.
        /// </summary>
        public static readonly BindableProperty IsValidationLabelVisibleProperty = BindableProperty.Create(nameof(IsValidationLabelVisible), typeof(bool), typeof(ImcompleteReasonCommentPage), default(bool), BindingMode.OneWay, propertyChanged: (bindable, value, newValue) => {
            if (bindable is ImcompleteReasonCommentPage imcompleteReasonCommentPage)
            {
                if ((bool)newValue)
                {
                    imcompleteReasonCommentPage.ValidationLabel.IsVisible = true;
                }
                else
                {
                    imcompleteReasonCommentPage.ValidationLabel.IsVisible = false;
                }
            }
        });

        public ImcompleteReasonCommentPage(string titleText, string commentFromServer, string placeHolderText, string saveButtonText, string cancelButtonText, string validationText)
        {
            InitializeComponent();
            TitleLabel.Text = titleText;
            ServerCommentLabel.Text = "";
            // The TextChanged handler is attached only after this assignment, so TextInputResult
            // stays unset until the user edits the entry.
            InputEntry.Text = placeHolderText;
            SaveButton.Text = saveButtonText;
            CancelButton.Text = cancelButtonText;
            ValidationLabel.Text = validationText;
            SaveButton.Clicked += SaveButton_Clicked;
            CancelButton.Clicked += CancelButton_Clicked;
            InputEntry.TextChanged += InputEntry_TextChanged;
        }
        void SaveButton_Clicked(object sender, EventArgs e)
        {
            // The view itself is passed as sender, not the button.
            SaveButtonEventHandler?.Invoke(this, e);
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }

        void InputEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // With 100 characters in the server label and 450 in the entry, index is 400 and
                // the entry is cut to 400. Setting Text raises TextChanged again, and that second
                // pass takes the else branch.
                if (ServerCommentLabel.Text.Length + InputEntry.Text.Length > 500)
                {
                    int index = 500 - ServerCommentLabel.Text.Length;
                    if (!string.IsNullOrEmpty(InputEntry.Text))
                    {
                        InputEntry.Text = InputEntry.Text.Substring(0, index);
                    }
                    TextInputResult = InputEntry.Text;
                }
                else
                {
                    TextInputResult = InputEntry.Text;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
