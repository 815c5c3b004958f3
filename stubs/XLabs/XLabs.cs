// Stand-in for XLabs.Forms (XLabs CheckBox, BindableRadioGroup with its CustomRadioButton rows) and the XLabs namespaces
// the app's files import.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace XLabs
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value) { Value = value; }
        public T Value { get; }
    }
}

namespace XLabs.Forms.Controls
{
    public class CheckBox : View
    {
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CheckBox), false,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new XLabs.EventArgs<bool>((bool)n)));

        public bool Checked
        {
            get => (bool)GetValue(CheckedProperty);
            set => SetValue(CheckedProperty, value);
        }

        public event EventHandler<XLabs.EventArgs<bool>> CheckedChanged;
    }

    public class CustomRadioButton : View
    {
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CustomRadioButton), false,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CustomRadioButton)b).CheckedChanged?.Invoke(b, new XLabs.EventArgs<bool>((bool)n)));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomRadioButton), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CustomRadioButton), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CustomRadioButton), -1.0);
        public static readonly BindableProperty FontNameProperty = BindableProperty.Create(nameof(FontName), typeof(string), typeof(CustomRadioButton), null);

        public new int Id { get; set; }
        public bool Checked { get => (bool)GetValue(CheckedProperty); set => SetValue(CheckedProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontName { get => (string)GetValue(FontNameProperty); set => SetValue(FontNameProperty, value); }

        public event EventHandler<XLabs.EventArgs<bool>> CheckedChanged;
    }

    // One CustomRadioButton a ItemsSource item (Id = its index); checking one unchecks the others and sets SelectedIndex.
    public class BindableRadioGroup : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindableRadioGroup), null,
            propertyChanged: (b, o, n) => ((BindableRadioGroup)b).CreateButtons());
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(BindableRadioGroup), -1,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((BindableRadioGroup)b).CheckSelected());
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(BindableRadioGroup), Color.Default,
            propertyChanged: (b, o, n) => ((BindableRadioGroup)b).Rads.ForEach(r => r.TextColor = (Color)n));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(BindableRadioGroup), -1.0,
            propertyChanged: (b, o, n) => ((BindableRadioGroup)b).Rads.ForEach(r => r.FontSize = (double)n));
        public static readonly BindableProperty FontNameProperty = BindableProperty.Create(nameof(FontName), typeof(string), typeof(BindableRadioGroup), null,
            propertyChanged: (b, o, n) => ((BindableRadioGroup)b).Rads.ForEach(r => r.FontName = (string)n));

        public List<CustomRadioButton> Rads { get; } = new List<CustomRadioButton>();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontName { get => (string)GetValue(FontNameProperty); set => SetValue(FontNameProperty, value); }
        public string ItemSelected { get; set; }

        public event EventHandler<int> CheckedChanged;

        void CreateButtons()
        {
            foreach (var rad in Rads)
            {
                rad.CheckedChanged -= OnCheckedChanged;
                Children.Remove(rad);
            }
            Rads.Clear();
            if (ItemsSource == null)
                return;
            var id = 0;
            foreach (var item in ItemsSource)
            {
                var rad = new CustomRadioButton { Text = item?.ToString(), Id = id++, TextColor = TextColor, FontSize = FontSize, FontName = FontName };
                rad.Checked = rad.Id == SelectedIndex;
                rad.CheckedChanged += OnCheckedChanged;
                Rads.Add(rad);
                Children.Add(rad);
            }
        }

        void CheckSelected()
        {
            foreach (var rad in Rads.Where(r => r.Id == SelectedIndex))
                rad.Checked = true;
        }

        void OnCheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            if (!e.Value)
                return;
            var selected = (CustomRadioButton)sender;
            foreach (var rad in Rads.Where(r => r != selected))
                rad.Checked = false;
            SelectedIndex = selected.Id;
            CheckedChanged?.Invoke(sender, selected.Id);
        }
    }
}

// Namespaces of XLabs that the app's files import without using anything of them.
namespace XLabs.Ioc { class NamespacePlaceholder { } }
namespace XLabs.Forms { class NamespacePlaceholder { } }
namespace XLabs.Forms.Mvvm { class NamespacePlaceholder { } }
namespace XLabs.Forms.Services { class NamespacePlaceholder { } }
namespace XLabs.Forms.Extensions { class NamespacePlaceholder { } }
namespace XLabs.Platform.Device { class NamespacePlaceholder { } }
