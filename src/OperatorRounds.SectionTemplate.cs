/*
 * Builds, in code, the view shown for each section item on this page. The view is a coloured
 * container around a grid with three rows and three columns, whose label, entry, images and button
 * are bound to properties of the item's binding context. Each created view gets its own name
 * scope, and every control is registered in it by name. Taps on the two images, focus on the
 * action label and clicks on the button are routed to page handlers. Fonts come from a resource
 * lookup that checks page resources before application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorRounds : ContentPage
    {
		/// <summary>
		/// Each read of this property creates a new template, and the template calls
		/// CreateSectionItemView once for every item view it produces.
		/// </summary>
		DataTemplate SectionItemTemplate => new DataTemplate(CreateSectionItemView);

		View CreateSectionItemView()
		{
			// A fresh scope for each created view lets every item register the same control names
			// without them colliding across items.
			INameScope nameScope = new NameScope();

			var container = new ContentView
			{
				Padding = new Thickness(2, 1, 2, 1),
				Margin = new Thickness(0, 1, 0, 1),
				BackgroundColor = Color.Indigo
			};
			NameScope.SetNameScope(container, nameScope);

			var stack = new StackLayout();

			var sectionGrid = new Grid
			{
				Margin = new Thickness(0, 1, 0, 1),
				BackgroundColor = Color.White
			};
			RegisterName(nameScope, "imagegridforSections", sectionGrid);
			// The whole grid, and so every control in it, is hidden while the item's
			// Is_VisibleSection value is false.
			sectionGrid.SetBinding(VisualElement.IsVisibleProperty, "Is_VisibleSection");
			// The two star rows split whatever height remains after the fixed 20-unit third row.
			// With 100 units of height, rows 0 and 1 each get 40.
			sectionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			sectionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			sectionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
			// The star weights 60:20:20 give the columns 60%, 20% and 20% of the width. For
			// example, 300 units becomes 180, 60 and 60.
			sectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
			sectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
			sectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

			var text = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.FromHex("#254D8C"),
				FontFamily = SemiBoldFont(),
				FontSize = 15
			};
			RegisterName(nameScope, "text", text);
			text.SetBinding(Label.TextProperty, "item", BindingMode.TwoWay);
			Grid.SetRow(text, 0);
			Grid.SetColumn(text, 0);
			sectionGrid.Children.Add(text);

			var entryData = new Entry
			{
				Placeholder = "Data",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontFamily = SemiBoldFont(),
				FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Entry))
			};
			RegisterName(nameScope, "entryData", entryData);
			entryData.SetBinding(Entry.TextProperty, "data", BindingMode.TwoWay);
			Grid.SetRow(entryData, 1);
			Grid.SetColumn(entryData, 0);
			sectionGrid.Children.Add(entryData);

			var action = new Label
			{
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label))
			};
			RegisterName(nameScope, "action", action);
			action.SetBinding(Label.TextProperty, "actionItem", BindingMode.TwoWay);
			action.SetBinding(VisualElement.TabIndexProperty, "index", BindingMode.OneWay);
			// The label's IsTabStop is bound to actionitemindex, while the image controls below
			// bind that same value to AutomationId.
			action.SetBinding(VisualElement.IsTabStopProperty, "actionitemindex", BindingMode.TwoWay);
			Grid.SetRow(action, 2);
			Grid.SetColumn(action, 0);
			Grid.SetColumnSpan(action, 2);
			// Focusing the action label calls the same handler as tapping the link image.
			action.Focused += FollwupAction_Link;
			sectionGrid.Children.Add(action);

			var comments = new Image
			{
				HeightRequest = 40,
				WidthRequest = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Source = ImageSource.FromFile("Comment.png")
			};
			RegisterName(nameScope, "Comments", comments);
			Grid.SetRow(comments, 0);
			Grid.SetColumn(comments, 1);
			comments.SetBinding(VisualElement.TabIndexProperty, "index", BindingMode.OneWay);
			// Binding actionitemindex to AutomationId attaches the item's value to the tapped
			// image.
			comments.SetBinding(Element.AutomationIdProperty, "actionitemindex", BindingMode.TwoWay);
			var commentTap = new TapGestureRecognizer();
			commentTap.Tapped += Comment;
			comments.GestureRecognizers.Add(commentTap);
			sectionGrid.Children.Add(comments);

			var link = new Image
			{
				HeightRequest = 40,
				WidthRequest = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Source = ImageSource.FromFile("ic_link.png")
			};
			RegisterName(nameScope, "link", link);
			Grid.SetRow(link, 0);
			Grid.SetColumn(link, 2);
			link.SetBinding(VisualElement.TabIndexProperty, "index", BindingMode.OneWay);
			link.SetBinding(Element.AutomationIdProperty, "actionitemindex", BindingMode.TwoWay);
			var linkTap = new TapGestureRecognizer();
			linkTap.Tapped += FollwupAction_Link;
			link.GestureRecognizers.Add(linkTap);
			sectionGrid.Children.Add(link);

			var previousData = new Button
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 120,
				Text = "Previous Data",
				HeightRequest = 40,
				CornerRadius = 5,
				FontFamily = SemiBoldFont(),
				BackgroundColor = Color.FromHex("#449D44"),
				FontSize = 15,
				TextColor = Color.White
			};
			RegisterName(nameScope, "Previousdata", previousData);
			Grid.SetRow(previousData, 1);
			Grid.SetColumn(previousData, 1);
			// The button spans columns 1 and 2 of the middle row, below the comment and link
			// images.
			Grid.SetColumnSpan(previousData, 2);
			previousData.Clicked += _buttonTapped;
			sectionGrid.Children.Add(previousData);

			stack.Children.Add(sectionGrid);
			container.Content = stack;
			return container;
		}

		/// <summary>
		/// Registers the element under the given name in the scope. It also copies the name into
		/// StyleId, but only when StyleId is still null, so an existing StyleId is kept.
		/// </summary>
		static void RegisterName(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			if (element.StyleId == null)
			{
				element.StyleId = name;
			}
		}

		string SemiBoldFont()
		{
			// Page resources take precedence over application resources. If neither defines the
			// key, or the value is not a string, the result is null and the controls keep their
			// default font.
			if (Resources != null && Resources.TryGetValue("SemiBoldFont", out var font))
			{
				return font as string;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("SemiBoldFont", out font))
			{
				return font as string;
			}
			return null;
		}
	}
}
