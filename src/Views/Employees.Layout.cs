/*
 * Builds the employee page's controls in code, hooks up their events and registers each one by
 * name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZalmeDex.Controls;
using XF.Material.Forms.UI;

namespace ZalmeDex.Views
{
    /// <summary>
    /// Page to display and manage employees.
    /// </summary>
    public partial class Employees : ContentPage
    {
        /// <summary>
        /// Resource returns OnPlatform values converted to T and casts anything else, which throws
        /// if the type differs.
        /// </summary>
        private void InitializeComponent()
        {
            T Resource<T>(string key)
            {
                var value = Application.Current.Resources[key];
                return value is OnPlatform<T> onPlatform ? onPlatform : (T)value;
            }

            var dividerColor = Color.FromRgb(82, 67, 123);
            var buttonColor = Color.FromRgb(25, 118, 210);

            BackgroundColor = Resource<Color>("BackgroundGrayColor");

            test = new ConnectionView { IsVisible = false };

            //Select employees block
            txtSelectEmployess = new Label
            {
                Text = "Select Employess",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = Resource<Style>("labelHeadingStyle")
            };
            Grid.SetRow(txtSelectEmployess, 0);
            Grid.SetColumn(txtSelectEmployess, 0);

            SelectEmployees = new StandardEditor
            {
                BackgroundColor = Color.White,
                Placeholder1 = "Select Employees",
                PlaceholderColor1 = Resource<Color>("ToolbarBlueColor"),
                FontAttributes = FontAttributes.Bold,
                AutoSize = EditorAutoSizeOption.TextChanges,
                FontSize = 16,
                TextColor = Resource<Color>("BlueColor"),
                FontFamily = Resource<string>("SemiBoldFont"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SelectEmployees.SetValue(StandardEditor.IsExpandableProperty, true);
            SelectEmployees.SetValue(StandardEditor.HasRoundedCornerProperty, true);
            Grid.SetRow(SelectEmployees, 1);
            Grid.SetColumn(SelectEmployees, 0);
            SelectEmployees.Focused += SelectEmployees_Focused;

            txtmessageEmployee = new Label
            {
                IsVisible = false,
                TextColor = Color.Black,
                Text = "No approved employees found",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(5)
            };
            Grid.SetRow(txtmessageEmployee, 1);
            Grid.SetColumn(txtmessageEmployee, 0);

            var selectEmployeeGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            selectEmployeeGrid.Children.Add(txtSelectEmployess);
            selectEmployeeGrid.Children.Add(SelectEmployees);
            selectEmployeeGrid.Children.Add(txtmessageEmployee);

            stckselectEmployee = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stckselectEmployee.Children.Add(selectEmployeeGrid);
            stckselectEmployee.Children.Add(new BoxView
            {
                HeightRequest = 1.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = dividerColor
            });

            //Not on approved list block
            chkNotOnApprovedListMember = new CheckBox
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            chkNotOnApprovedListMember.SetBinding(CheckBox.IsCheckedProperty, new Binding("isNotOnApprovedList") { Mode = BindingMode.TwoWay });
            chkNotOnApprovedListMember.CheckedChanged += chkNotOnApprovedListMember_CheckedChanged;

            stckchkNotOnApprovedList = new StackLayout
            {
                IsVisible = false,
                Margin = new Thickness(0, 20, 0, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(stckchkNotOnApprovedList, 1);
            stckchkNotOnApprovedList.Children.Add(chkNotOnApprovedListMember);
            stckchkNotOnApprovedList.Children.Add(new Label
            {
                Text = "Not On Approved List",
                Style = Resource<Style>("AuthorTitle"),
                TextColor = Resource<Color>("BlackColor"),
                HeightRequest = 40,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            });

            //Dynamic not on approved list block
            var headingLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(headingLayout, 0);
            Grid.SetRow(headingLayout, 0);
            headingLayout.Children.Add(new Label
            {
                Text = "Add the name(s) of those employees that are not on the approved contractor employees list.",
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.Black,
                Style = Resource<Style>("CollectionHeader1")
            });

            var addTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            addTap.Tapped += TapGestureRecognizerAdd_Tapped;
            var addImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.6,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit,
                Source = new OnPlatform<ImageSource> { Android = "ic_Add.png", iOS = "ic_Add.png" }
            };
            addImage.GestureRecognizers.Add(addTap);

            var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            editTap.Tapped += TapGestureRecognizerEdit_Tapped;
            var editImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.6,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit,
                Source = new OnPlatform<ImageSource> { Android = "ic_Edit.png", iOS = "ic_Edit.png" }
            };
            editImage.GestureRecognizers.Add(editTap);

            var actionsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Grid.SetColumn(actionsLayout, 0);
            Grid.SetRow(actionsLayout, 1);
            actionsLayout.Children.Add(addImage);
            actionsLayout.Children.Add(new Label
            {
                Text = "Add",
                VerticalOptions = LayoutOptions.Center,
                Style = Resource<Style>("InfoLabelStyle1"),
                Margin = new Thickness(7, 0, 10, 0),
                WidthRequest = 50
            });
            actionsLayout.Children.Add(editImage);
            actionsLayout.Children.Add(new Label
            {
                Text = "Edit",
                VerticalOptions = LayoutOptions.Center,
                Style = Resource<Style>("InfoLabelStyle1"),
                Margin = new Thickness(7, 0, 0, 0),
                WidthRequest = 75
            });

            StckDynamicNotOnApprovedList1 = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(StckDynamicNotOnApprovedList1, 0);
            Grid.SetRow(StckDynamicNotOnApprovedList1, 2);

            var notOnApprovedListGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            notOnApprovedListGrid.Children.Add(headingLayout);
            notOnApprovedListGrid.Children.Add(actionsLayout);
            notOnApprovedListGrid.Children.Add(StckDynamicNotOnApprovedList1);

            StckDynamicNotOnApprovedList = new StackLayout { IsVisible = false };
            Grid.SetRow(StckDynamicNotOnApprovedList, 2);
            StckDynamicNotOnApprovedList.Children.Add(notOnApprovedListGrid);

            line = new BoxView
            {
                HeightRequest = 1.5,
                IsVisible = false,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = dividerColor
            };
            Grid.SetRow(line, 1);

            //Categories block
            stckcategoriestoevaluate = new StackLayout
            {
                IsVisible = false,
                Margin = new Thickness(0, 20, 0, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(stckcategoriestoevaluate, 3);
            stckcategoriestoevaluate.Children.Add(new Label
            {
                Text = "Select categories to evaluate",
                Style = Resource<Style>("AuthorTitle"),
                TextColor = Resource<Color>("BlackColor"),
                HeightRequest = 40,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            });

            SelectCategory = new StandardEditor
            {
                BackgroundColor = Color.White,
                Placeholder1 = "Select categories",
                PlaceholderColor1 = Resource<Color>("ToolbarBlueColor"),
                FontAttributes = FontAttributes.Bold,
                AutoSize = EditorAutoSizeOption.TextChanges,
                FontSize = 16,
                TextColor = Resource<Color>("BlueColor"),
                FontFamily = Resource<string>("SemiBoldFont"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SelectCategory.SetValue(StandardEditor.IsExpandableProperty, true);
            SelectCategory.SetValue(StandardEditor.HasRoundedCornerProperty, true);
            Grid.SetRow(SelectCategory, 0);
            Grid.SetColumn(SelectCategory, 0);
            SelectCategory.Focused += SelectCategory_Focused;

            StckDynamicQuestionnaire = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            Grid.SetRow(StckDynamicQuestionnaire, 1);
            Grid.SetColumn(StckDynamicQuestionnaire, 0);

            var categoryGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            categoryGrid.Children.Add(SelectCategory);
            categoryGrid.Children.Add(StckDynamicQuestionnaire);

            Stckcate = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(Stckcate, 4);
            Stckcate.Children.Add(categoryGrid);
            Stckcate.Children.Add(new BoxView
            {
                HeightRequest = 1.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = dividerColor
            });

            //Scrollable content
            var contentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            contentGrid.Children.Add(stckselectEmployee);
            contentGrid.Children.Add(stckchkNotOnApprovedList);
            contentGrid.Children.Add(StckDynamicNotOnApprovedList);
            contentGrid.Children.Add(line);
            contentGrid.Children.Add(stckcategoriestoevaluate);
            contentGrid.Children.Add(Stckcate);

            var scrollContent = new StackLayout();
            scrollContent.Children.Add(contentGrid);

            ContractorsScroll = new ScrollView
            {
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = scrollContent
            };
            AbsoluteLayout.SetLayoutFlags(ContractorsScroll, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(ContractorsScroll, new Rectangle(5, 1, 1, 1));

            var absoluteLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(absoluteLayout, 0);
            absoluteLayout.Children.Add(ContractorsScroll);

            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            mainGrid.Children.Add(absoluteLayout);

            //Bottom buttons
            btnSave = new MaterialButton
            {
                AllCaps = false,
                ImageSource = "ic_save1.png",
                HeightRequest = 50,
                WidthRequest = 150,
                BackgroundColor = buttonColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Save",
                TextColor = Color.White,
                FontFamily = Resource<string>("SemiBoldFont"),
                LetterSpacing = 0.2,
                FontSize = 15
            };
            btnSave.Clicked += btnSave_Clicked;

            btnSubmit = new MaterialButton
            {
                AllCaps = false,
                ImageSource = "ic_submit1.png",
                HeightRequest = 50,
                WidthRequest = 150,
                BackgroundColor = buttonColor,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsEnabled = false,
                Text = "Submit",
                TextColor = Color.White,
                FontFamily = Resource<string>("SemiBoldFont"),
                LetterSpacing = 0.2,
                FontSize = 15
            };
            btnSubmit.Clicked += btnSubmit_Clicked;

            var buttonsLayout = new StackLayout
            {
                HeightRequest = 50,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.FromRgb(244, 243, 239),
                Margin = new Thickness(0, 0, 0, 0)
            };
            buttonsLayout.Children.Add(btnSave);
            buttonsLayout.Children.Add(btnSubmit);

            var root = new StackLayout();
            root.Children.Add(test);
            root.Children.Add(mainGrid);
            root.Children.Add(buttonsLayout);

            Content = root;

            //Named controls
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            void RegisterName(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            RegisterName("test", test);
            RegisterName("ContractorsScroll", ContractorsScroll);
            RegisterName("stckselectEmployee", stckselectEmployee);
            RegisterName("txtSelectEmployess", txtSelectEmployess);
            RegisterName("SelectEmployees", SelectEmployees);
            RegisterName("txtmessageEmployee", txtmessageEmployee);
            RegisterName("stckchkNotOnApprovedList", stckchkNotOnApprovedList);
            RegisterName("chkNotOnApprovedListMember", chkNotOnApprovedListMember);
            RegisterName("StckDynamicNotOnApprovedList", StckDynamicNotOnApprovedList);
            RegisterName("StckDynamicNotOnApprovedList1", StckDynamicNotOnApprovedList1);
            RegisterName("line", line);
            RegisterName("stckcategoriestoevaluate", stckcategoriestoevaluate);
            RegisterName("Stckcate", Stckcate);
            RegisterName("SelectCategory", SelectCategory);
            RegisterName("StckDynamicQuestionnaire", StckDynamicQuestionnaire);
            RegisterName("btnSave", btnSave);
            RegisterName("btnSubmit", btnSubmit);
        }
    }
}
