/*
 * Shows one PSICellData record as strings bound from XAML, with the page as its own binding
 * context. Setting PsiData copies the fields into the string properties and raises change notices.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsPlugin.MessageCenter;

using ZalmeDex.Source;

namespace ZalmeDex {
	[XamlCompilation (XamlCompilationOptions.Skip)]
	public partial class PSIDataDetailView : ContentPage {
		/// <summary>
		/// Static, so every instance of the page shares one record.
		/// </summary>
		public static PSICellData _psiData { get; set; }
		public static PSIDataDetailView instance;
		public PSIDataDetailView () {
			InitializeComponent ();

			BindingContext = this;

			// Only the first page created becomes instance and subscribes to ShowForm.
			if (PSIDataDetailView.instance == null) {
				PSIDataDetailView.instance = this;
				MessageCenterLoader.subscribeTo ("ShowForm");
			}

		}

		public string RatingString { get; set; }
		public string DateString { get; set; }
		public string FreqString { get; set; }
		public string ResultString { get; set; }

		public PSICellData PsiData {
			get {
				return _psiData;
			}
			set {
				_psiData = value;
				// A null value is stored, but the strings keep the previous record's values.
				if (value != null)
					LoadData ();
			}
		}

		private void LoadData () {
			RatingString = PsiData.Rating;
			DateString = PsiData.Created.ToString ();
			FreqString = PsiData.Frequenz;
			ResultString = PsiData.Result;

			OnPropertyChanged (nameof (RatingString));
			OnPropertyChanged (nameof (DateString));
			OnPropertyChanged (nameof (FreqString));
			OnPropertyChanged (nameof (ResultString));
		}
	}
}
