/*
 * Builds the step page in code: a scrolling form bound to the current step's fields, an
 * attachments area whose camera and gallery taps feed a three-column list, and Previous/Next
 * buttons.
 */
using Newtonsoft.Json;
using System;
using Couchbase.Lite;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using Plugin.Media;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;
using Store = Plugin.Media.Abstractions.StoreCameraMediaOptions;
using Camera = Plugin.Media.Abstractions.CameraMediaStorageOptions;
using System.Net.Http;

namespace ZalmeDex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExecuteSteps : ContentPage, ISwipeCallBack
	{
		public ExecuteSteps()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The attachment template loader is handed this page and its containers, so the attachment
		/// cells it builds can reach them.
		/// </summary>
		private void InitializeComponent()
		{
			BackgroundColor = Color.White;
			Title = "Execute Steps";

			var root = new StackLayout();

			test = new Views.ConnectionView { IsVisible = false };
			root.Children.Add(test);

			swapdata = new StackLayout
			{
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(5)
			};

			var scroll = new ScrollView
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};

			s = new StackLayout
			{
				BackgroundColor = Color.White,
				Padding = new Thickness(1)
			};

			stepsId = new Label
			{
				Text = "Steps",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Style = (Style)Application.Current.Resources["labelHeadingStyle"]
			};
			s.Children.Add(stepsId);

			var stepFrame = new Frame
			{
				BorderColor = (Color)Application.Current.Resources["ToolbarBlueColor"],
				Padding = new Thickness(5),
				BackgroundColor = (Color)Application.Current.Resources["BackgroundGrayColor"]
			};

			gridLayout = new Grid();
			gridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			text = new Label
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Style = (Style)Application.Current.Resources["labelHeadingStyle"]
			};
			text.SetBinding(Label.TextProperty, "step");
			Grid.SetRow(text, 0);
			Grid.SetColumn(text, 0);
			Grid.SetColumnSpan(text, 2);
			gridLayout.Children.Add(text);

			ansPicker = new BindableRadioGroup
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			ansPicker.SetValue(BindableRadioGroup.FontNameProperty, "AmericanTypewriter");
			Grid.SetRow(ansPicker, 1);
			Grid.SetColumn(ansPicker, 0);
			Grid.SetColumnSpan(ansPicker, 2);
			ansPicker.SetBinding(BindableRadioGroup.SelectedIndexProperty, "stepResult", BindingMode.TwoWay);
			ansPicker.TextColor = (Color)Application.Current.Resources["BlackColor"];
			gridLayout.Children.Add(ansPicker);

			isfound = new Grid();
			Grid.SetRow(isfound, 2);
			Grid.SetColumn(isfound, 0);
			Grid.SetColumnSpan(isfound, 2);
			isfound.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			isfound.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			isfound.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			isfound.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			isfound.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });

			found = new Label
			{
				Text = "As Found",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Style = (Style)Application.Current.Resources["StepLabel"]
			};
			Grid.SetRow(found, 0);
			Grid.SetColumn(found, 0);
			isfound.Children.Add(found);

			isFound = new Entry();
			Grid.SetRow(isFound, 0);
			Grid.SetColumn(isFound, 1);
			isFound.SetBinding(Entry.TextProperty, "asFound", BindingMode.TwoWay);
			isfound.Children.Add(isFound);

			left = new Label
			{
				Text = "As Left",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Style = (Style)Application.Current.Resources["StepLabel"]
			};
			Grid.SetRow(left, 1);
			Grid.SetColumn(left, 0);
			isfound.Children.Add(left);

			isLeft = new Entry();
			Grid.SetRow(isLeft, 1);
			Grid.SetColumn(isLeft, 1);
			isLeft.SetBinding(Entry.TextProperty, "asLeft", BindingMode.TwoWay);
			isfound.Children.Add(isLeft);

			lblAdditionalInformation = new Label
			{
				Text = "Additional Information",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Style = (Style)Application.Current.Resources["StepLabel"]
			};
			Grid.SetRow(lblAdditionalInformation, 2);
			Grid.SetColumn(lblAdditionalInformation, 0);
			isfound.Children.Add(lblAdditionalInformation);

			txtAdditionalInformation = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
			Grid.SetRow(txtAdditionalInformation, 2);
			Grid.SetColumn(txtAdditionalInformation, 1);
			txtAdditionalInformation.SetBinding(Editor.TextProperty, "additionalInfo", BindingMode.TwoWay);
			isfound.Children.Add(txtAdditionalInformation);

			gridLayout.Children.Add(isfound);

			var commentLabel = new Label
			{
				Text = "Comment",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Style = (Style)Application.Current.Resources["CollectionHeader1"]
			};
			Grid.SetRow(commentLabel, 3);
			Grid.SetColumn(commentLabel, 0);
			Grid.SetColumnSpan(commentLabel, 2);
			gridLayout.Children.Add(commentLabel);

			Comment = new Editor
			{
				Placeholder = "Please comment here",
				PlaceholderColor = Color.Silver,
				HeightRequest = 100,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				TextColor = Color.Black,
				BackgroundColor = Color.FromHex("#F2F2F2"),
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Editor))
			};
			Comment.SetBinding(Editor.TextProperty, "comment", BindingMode.TwoWay);
			Grid.SetRow(Comment, 4);
			Grid.SetColumn(Comment, 0);
			Grid.SetColumnSpan(Comment, 2);
			gridLayout.Children.Add(Comment);

			imagegrid = new Grid();
			Grid.SetRow(imagegrid, 6);
			Grid.SetColumn(imagegrid, 0);
			Grid.SetColumnSpan(imagegrid, 2);
			imagegrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			imagegrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
			imagegrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

			action = new Entry
			{
				Placeholder = "Follow Up Action",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Entry))
			};
			action.SetBinding(Entry.TextProperty, "followUp", BindingMode.TwoWay);
			Grid.SetRow(action, 0);
			Grid.SetColumn(action, 0);
			action.Focused += Handle_Focused;
			imagegrid.Children.Add(action);

			link = new Image
			{
				HeightRequest = 50,
				WidthRequest = 50,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Source = "ic_link.png"
			};
			Grid.SetRow(link, 0);
			Grid.SetColumn(link, 1);
			var linkTap = new TapGestureRecognizer();
			linkTap.Tapped += FollwupAction_Link;
			link.GestureRecognizers.Add(linkTap);
			imagegrid.Children.Add(link);

			gridLayout.Children.Add(imagegrid);

			stepFrame.Content = gridLayout;
			s.Children.Add(stepFrame);

			s.Children.Add(new BoxView
			{
				BackgroundColor = Color.FromHex("#D3D3D3"),
				HeightRequest = 1.5,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			});

			var attachmentsLayout = new StackLayout
			{
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var attachmentsGrid = new Grid { Padding = new Thickness(5) };
			attachmentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			attachmentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			attachmentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			attachmentsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			attachmentsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
			attachmentsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

			Lbl_Attachments = new Label
			{
				TextColor = Color.FromHex("#333333"),
				Margin = new Thickness(0, 0, 0, 0),
				Text = "Attachments",
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Style = (Style)Application.Current.Resources["MainlabelHeadingStyle"]
			};
			Grid.SetRow(Lbl_Attachments, 0);
			Grid.SetColumn(Lbl_Attachments, 0);
			attachmentsGrid.Children.Add(Lbl_Attachments);

			camera = new Image
			{
				HeightRequest = 40,
				WidthRequest = 40,
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(5),
				VerticalOptions = LayoutOptions.StartAndExpand,
				Source = "ic_camera.png"
			};
			Grid.SetRow(camera, 0);
			Grid.SetColumn(camera, 1);
			var cameraTap = new TapGestureRecognizer();
			cameraTap.Tapped += CameraButtonClicked;
			camera.GestureRecognizers.Add(cameraTap);
			attachmentsGrid.Children.Add(camera);

			GallaryImage = new Image
			{
				HeightRequest = 40,
				WidthRequest = 40,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(5),
				VerticalOptions = LayoutOptions.StartAndExpand,
				Source = "ic_gallary.png"
			};
			Grid.SetRow(GallaryImage, 0);
			Grid.SetColumn(GallaryImage, 2);
			var galleryTap = new TapGestureRecognizer();
			galleryTap.Tapped += pickPictureButtonClicked;
			GallaryImage.GestureRecognizers.Add(galleryTap);
			attachmentsGrid.Children.Add(GallaryImage);

			empty_placeholder = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.Silver,
				FontFamily = (OnPlatform<string>)Application.Current.Resources["SemiBoldFont"],
				FontSize = 16,
				Text = "No Photos Selected",
				Margin = new Thickness(2, 10, 2, 10)
			};
			Grid.SetRow(empty_placeholder, 1);
			Grid.SetColumn(empty_placeholder, 0);
			Grid.SetColumnSpan(empty_placeholder, 3);
			attachmentsGrid.Children.Add(empty_placeholder);

			listItems = new FlowListView
			{
				FlowColumnCount = 3,
				SeparatorVisibility = SeparatorVisibility.Default,
				SeparatorColor = Color.White,
				HasUnevenRows = false,
				RowHeight = 100,
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 400
			};
			Grid.SetRow(listItems, 2);
			Grid.SetColumn(listItems, 0);
			Grid.SetColumnSpan(listItems, 3);

			var templateLoader = new AttachmentTemplateLoader();
			var columnTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
			templateLoader.parentValues = new object[] { columnTemplate, listItems, attachmentsGrid, attachmentsLayout, s, scroll, swapdata, root, this };
			templateLoader.root = this;
			listItems.FlowColumnTemplate = columnTemplate;
			attachmentsGrid.Children.Add(listItems);

			attachmentsLayout.Children.Add(attachmentsGrid);
			s.Children.Add(attachmentsLayout);

			scroll.Content = s;
			swapdata.Children.Add(scroll);
			root.Children.Add(swapdata);

			var navigationGrid = new Grid { Padding = new Thickness(5) };
			navigationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			navigationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(41, GridUnitType.Star) });
			navigationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) });
			navigationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(41, GridUnitType.Star) });

			btn_prev = new Button
			{
				CornerRadius = 10,
				Text = "Previous",
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#EC971F"),
				TextColor = Color.White,
				FontSize = 15,
				HeightRequest = 40,
				WidthRequest = 120,
				Margin = new Thickness(5, 0, 0, 0)
			};
			btn_prev.Clicked += previous;
			Grid.SetRow(btn_prev, 0);
			Grid.SetColumn(btn_prev, 0);
			navigationGrid.Children.Add(btn_prev);

			step_Id = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Style = (Style)Application.Current.Resources["CollectionHeader1"]
			};
			Grid.SetRow(step_Id, 0);
			Grid.SetColumn(step_Id, 1);
			navigationGrid.Children.Add(step_Id);

			btn_next = new Button
			{
				CornerRadius = 10,
				Text = "Next",
				VerticalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.FromHex("#EC971F"),
				HeightRequest = 40,
				FontSize = 15,
				TextColor = Color.White,
				WidthRequest = 120,
				Margin = new Thickness(0, 0, 5, 0)
			};
			btn_next.Clicked += Nextbuttontapped;
			Grid.SetRow(btn_next, 0);
			Grid.SetColumn(btn_next, 2);
			navigationGrid.Children.Add(btn_next);

			root.Children.Add(navigationGrid);

			Content = root;
		}
	}
}
