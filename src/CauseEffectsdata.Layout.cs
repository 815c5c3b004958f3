/*
 * Builds the page's control tree in code, then registers each named control in the page's name
 * scope.
 */
using ZalmeDex.CustomControl;
using ZalmeDex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZalmeDex
{
	public partial class CauseEffectsdata : ContentPage
	{
		/// <summary>
		/// Register gives a control its name as StyleId only when StyleId is null.
		/// </summary>
		private void InitializeComponent()
		{
			Label CreateLabel(string text, bool bold) => new Label
			{
				Text = text,
				FontAttributes = bold ? FontAttributes.Bold : FontAttributes.None,
				TextColor = Color.Black,
				FontSize = 16,
				VerticalOptions = LayoutOptions.Center
			};

			BackgroundColor = Color.White;

			test = new ConnectionView { IsVisible = false };

			CauseAnd_Effect = new Button
			{
				Text = "Cause And Effects",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 50,
				BackgroundColor = Color.Silver,
				TextColor = Color.Black
			};

			CauseAndEffectlayout = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Star }
				}
			};

			CauseEffect_Group_Area = CreateLabel(null, false);
			CauseEffect_Redundancy = CreateLabel(null, false);
			CauseEffect_ActivationTag_Number = CreateLabel(null, false);
			lblpandid = CreateLabel(null, true);
			CauseEffect_PAndID = CreateLabel(null, false);
			CauseEffect_Alarm_SetPoint = CreateLabel(null, false);
			CauseEffect_Trip_SetPoint = CreateLabel(null, false);
			CauseEffect_Cause = CreateLabel(null, false);
			CauseEffect_Critical = CreateLabel(null, false);
			CauseEffect_Functional_Description_Control = CreateLabel(null, false);
			CauseEffect_Voting_Logic = CreateLabel(null, false);
			CauseEffect_Time_Delay = CreateLabel(null, false);
			CauseEffect_SIL_Rank = CreateLabel(null, false);

			Grid causeGrid = CauseAndEffectlayout;
			causeGrid.Children.Add(CreateLabel("Group/Area:", true), 0, 0);
			causeGrid.Children.Add(CauseEffect_Group_Area, 1, 0);
			causeGrid.Children.Add(CreateLabel("Redundancy:", true), 0, 1);
			causeGrid.Children.Add(CauseEffect_Redundancy, 1, 1);
			causeGrid.Children.Add(CreateLabel("Activation Tag Number:", true), 0, 2);
			causeGrid.Children.Add(CauseEffect_ActivationTag_Number, 1, 2);
			causeGrid.Children.Add(lblpandid, 0, 3);
			causeGrid.Children.Add(CauseEffect_PAndID, 1, 3);
			causeGrid.Children.Add(CreateLabel("Alarm Set Point:", true), 0, 4);
			causeGrid.Children.Add(CauseEffect_Alarm_SetPoint, 1, 4);
			causeGrid.Children.Add(CreateLabel("Trip Set Point:", true), 0, 5);
			causeGrid.Children.Add(CauseEffect_Trip_SetPoint, 1, 5);
			causeGrid.Children.Add(CreateLabel("Cause :", true), 0, 6);
			causeGrid.Children.Add(CauseEffect_Cause, 1, 6);
			causeGrid.Children.Add(CreateLabel("Critical:", true), 0, 7);
			causeGrid.Children.Add(CauseEffect_Critical, 1, 7);
			causeGrid.Children.Add(CreateLabel("Functional Description of Control:", true), 0, 8);
			causeGrid.Children.Add(CauseEffect_Functional_Description_Control, 1, 8);
			causeGrid.Children.Add(CreateLabel("Voting Logic:", true), 0, 9);
			causeGrid.Children.Add(CauseEffect_Voting_Logic, 1, 9);
			causeGrid.Children.Add(CreateLabel("Time Delay (in Seconds):", true), 0, 10);
			causeGrid.Children.Add(CauseEffect_Time_Delay, 1, 10);
			causeGrid.Children.Add(CreateLabel("SIL Rank:", true), 0, 11);
			causeGrid.Children.Add(CauseEffect_SIL_Rank, 1, 11);

			CauseAndEffectOther = new StackLayout();
			CauseAndEffectOther.Children.Add(CauseAndEffectlayout);
			CauseAndEffectOther.Children.Add(new BoxView
			{
				BackgroundColor = Color.FromHex("#D3D3D3"),
				HeightRequest = 1,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand
			});

			var flexLayout = new FlexLayout
			{
				Direction = FlexDirection.Column,
				AlignItems = FlexAlignItems.Stretch,
				JustifyContent = FlexJustify.SpaceAround
			};
			flexLayout.Children.Add(CauseAndEffectOther);

			CauseAndEffect = new StackLayout();
			CauseAndEffect.Children.Add(CauseAnd_Effect);
			CauseAndEffect.Children.Add(flexLayout);

			var marginLayout = new StackLayout { Margin = new Thickness(5) };
			marginLayout.Children.Add(CauseAndEffect);

			var causeLayout = new StackLayout();
			causeLayout.Children.Add(marginLayout);

			stckSingleEffects = new Grid
			{
				IsVisible = false,
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Star }
				}
			};
			for (int row = 0; row < 13; row++)
			{
				stckSingleEffects.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			}

			CauseEffect_Action = CreateLabel(null, false);
			SerialNumberCE = CreateLabel("Equipment Type :", false);
			CauseEffect_Equipment_Type = CreateLabel(null, false);
			Instrument_ConnectionSizeUnitCE = CreateLabel("Tag No :", false);
			CauseEffect_Tag_No = CreateLabel(null, false);
			TypeCE = CreateLabel("Equipment Item Description", false);
			CauseEffect_Equipment_Item_Description = CreateLabel(null, false);
			Instrument_DeviceRangeUnitCE = CreateLabel(null, false);
			Cause_Effect_PAndID = CreateLabel(null, false);
			Instrument_CalibrationRangeUnitCE = CreateLabel("Reset:", false);
			CauseEffect_Reset = CreateLabel(null, false);

			stckSingleEffects.Children.Add(CreateLabel("Action :", false), 0, 1);
			stckSingleEffects.Children.Add(CauseEffect_Action, 1, 1);
			stckSingleEffects.Children.Add(SerialNumberCE, 0, 2);
			stckSingleEffects.Children.Add(CauseEffect_Equipment_Type, 1, 2);
			stckSingleEffects.Children.Add(Instrument_ConnectionSizeUnitCE, 0, 3);
			stckSingleEffects.Children.Add(CauseEffect_Tag_No, 1, 3);
			stckSingleEffects.Children.Add(TypeCE, 0, 4);
			stckSingleEffects.Children.Add(CauseEffect_Equipment_Item_Description, 1, 4);
			stckSingleEffects.Children.Add(Instrument_DeviceRangeUnitCE, 0, 5);
			stckSingleEffects.Children.Add(Cause_Effect_PAndID, 1, 5);
			stckSingleEffects.Children.Add(Instrument_CalibrationRangeUnitCE, 0, 6);
			stckSingleEffects.Children.Add(CauseEffect_Reset, 1, 6);

			webViewMultipleEffects = new MyListView { HasUnevenRows = true };

			stckMultipleEffects = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
			stckMultipleEffects.Children.Add(webViewMultipleEffects);

			var effectsLayout = new StackLayout();
			effectsLayout.Children.Add(new Label
			{
				Text = "Effects",
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold,
				FontSize = 20,
				VerticalOptions = LayoutOptions.Center
			});
			effectsLayout.Children.Add(new BoxView
			{
				BackgroundColor = Color.FromHex("#D3D3D3"),
				HeightRequest = 1,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand
			});
			effectsLayout.Children.Add(stckSingleEffects);
			effectsLayout.Children.Add(stckMultipleEffects);

			var contentGrid = new Grid
			{
				Padding = new Thickness(5),
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			contentGrid.Children.Add(causeLayout, 0, 0);
			contentGrid.Children.Add(effectsLayout, 0, 1);

			var scrollView = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = ScrollOrientation.Vertical,
				Content = contentGrid
			};
			AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 1, 1, 1));

			actInd = new ActivityIndicator
			{
				Color = Color.FromHex("#1976D2"),
				HorizontalOptions = LayoutOptions.Center,
				IsRunning = false,
				IsEnabled = false
			};

			var indicatorContent = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			indicatorContent.Children.Add(actInd);
			indicatorContent.Children.Add(new Label
			{
				Text = "Loading...",
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.White
			});

			layoutIndicator = new StackLayout
			{
				Padding = new Thickness(12),
				Opacity = 0.5,
				BackgroundColor = Color.Black,
				IsVisible = false
			};
			AbsoluteLayout.SetLayoutFlags(layoutIndicator, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(layoutIndicator, new Rectangle(0, 0, 1, 1));
			layoutIndicator.Children.Add(indicatorContent);

			var absoluteLayout = new AbsoluteLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			absoluteLayout.Children.Add(scrollView);
			absoluteLayout.Children.Add(layoutIndicator);

			var pageGrid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			pageGrid.Children.Add(absoluteLayout, 0, 0);

			var rootLayout = new StackLayout();
			rootLayout.Children.Add(test);
			rootLayout.Children.Add(pageGrid);

			var effectTemplate = new DataTemplate();
			var templateLoader = new l
			{
				parentValues = new object[]
				{
					effectTemplate,
					webViewMultipleEffects,
					stckMultipleEffects,
					effectsLayout,
					contentGrid,
					scrollView,
					absoluteLayout,
					pageGrid,
					rootLayout,
					this
				},
				root = this
			};
			((IDataTemplate)effectTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
			webViewMultipleEffects.ItemTemplate = effectTemplate;

			Content = rootLayout;

			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			void Register(string name, Element element)
			{
				nameScope.RegisterName(name, element);
				if (element.StyleId == null)
				{
					element.StyleId = name;
				}
			}

			Register("test", test);
			Register("CauseAndEffect", CauseAndEffect);
			Register("CauseAnd_Effect", CauseAnd_Effect);
			Register("CauseAndEffectOther", CauseAndEffectOther);
			Register("CauseAndEffectlayout", CauseAndEffectlayout);
			Register("CauseEffect_Group_Area", CauseEffect_Group_Area);
			Register("CauseEffect_Redundancy", CauseEffect_Redundancy);
			Register("CauseEffect_ActivationTag_Number", CauseEffect_ActivationTag_Number);
			Register("lblpandid", lblpandid);
			Register("CauseEffect_PAndID", CauseEffect_PAndID);
			Register("CauseEffect_Alarm_SetPoint", CauseEffect_Alarm_SetPoint);
			Register("CauseEffect_Trip_SetPoint", CauseEffect_Trip_SetPoint);
			Register("CauseEffect_Cause", CauseEffect_Cause);
			Register("CauseEffect_Critical", CauseEffect_Critical);
			Register("CauseEffect_Functional_Description_Control", CauseEffect_Functional_Description_Control);
			Register("CauseEffect_Voting_Logic", CauseEffect_Voting_Logic);
			Register("CauseEffect_Time_Delay", CauseEffect_Time_Delay);
			Register("CauseEffect_SIL_Rank", CauseEffect_SIL_Rank);
			Register("stckSingleEffects", stckSingleEffects);
			Register("CauseEffect_Action", CauseEffect_Action);
			Register("SerialNumberCE", SerialNumberCE);
			Register("CauseEffect_Equipment_Type", CauseEffect_Equipment_Type);
			Register("Instrument_ConnectionSizeUnitCE", Instrument_ConnectionSizeUnitCE);
			Register("CauseEffect_Tag_No", CauseEffect_Tag_No);
			Register("TypeCE", TypeCE);
			Register("CauseEffect_Equipment_Item_Description", CauseEffect_Equipment_Item_Description);
			Register("Instrument_DeviceRangeUnitCE", Instrument_DeviceRangeUnitCE);
			Register("Cause_Effect_PAndID", Cause_Effect_PAndID);
			Register("Instrument_CalibrationRangeUnitCE", Instrument_CalibrationRangeUnitCE);
			Register("CauseEffect_Reset", CauseEffect_Reset);
			Register("stckMultipleEffects", stckMultipleEffects);
			Register("webViewMultipleEffects", webViewMultipleEffects);
			Register("layoutIndicator", layoutIndicator);
			Register("actInd", actInd);
		}
	}
}
