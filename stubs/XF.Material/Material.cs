// Stand-in for XF.Material (Material.Init/GetResource and the resource classes MaterialConfiguration and
// MaterialColorConfiguration that App.xaml declares): Init puts the colours of the configuration into the app's
// resources under "Material.Color.<Name>", where GetResource finds them.
using System;
using Xamarin.Forms;
using XF.Material.Forms.Resources;

namespace XF.Material.Forms.Resources
{
    public class MaterialColorConfiguration : BindableObject
    {
        public static readonly BindableProperty BackgroundProperty = Create(nameof(Background), "#EAEAEA");
        public static readonly BindableProperty ErrorProperty = Create(nameof(Error), "#B00020");
        public static readonly BindableProperty OnBackgroundProperty = Create(nameof(OnBackground), "#000000");
        public static readonly BindableProperty OnErrorProperty = Create(nameof(OnError), "#FFFFFF");
        public static readonly BindableProperty OnPrimaryProperty = Create(nameof(OnPrimary), "#FFFFFF");
        public static readonly BindableProperty OnSecondaryProperty = Create(nameof(OnSecondary), "#FFFFFF");
        public static readonly BindableProperty OnSurfaceProperty = Create(nameof(OnSurface), "#000000");
        public static readonly BindableProperty PrimaryProperty = Create(nameof(Primary), "#6200EE");
        public static readonly BindableProperty PrimaryVariantProperty = Create(nameof(PrimaryVariant), "#6200EE");
        public static readonly BindableProperty SecondaryProperty = Create(nameof(Secondary), "#6200EE");
        public static readonly BindableProperty SecondaryVariantProperty = Create(nameof(SecondaryVariant), "#6200EE");
        public static readonly BindableProperty SurfaceProperty = Create(nameof(Surface), "#FFFFFF");

        static BindableProperty Create(string name, string hex) =>
            BindableProperty.Create(name, typeof(Color), typeof(MaterialColorConfiguration), Color.FromHex(hex));

        public Color Background { get => (Color)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public Color Error { get => (Color)GetValue(ErrorProperty); set => SetValue(ErrorProperty, value); }
        public Color OnBackground { get => (Color)GetValue(OnBackgroundProperty); set => SetValue(OnBackgroundProperty, value); }
        public Color OnError { get => (Color)GetValue(OnErrorProperty); set => SetValue(OnErrorProperty, value); }
        public Color OnPrimary { get => (Color)GetValue(OnPrimaryProperty); set => SetValue(OnPrimaryProperty, value); }
        public Color OnSecondary { get => (Color)GetValue(OnSecondaryProperty); set => SetValue(OnSecondaryProperty, value); }
        public Color OnSurface { get => (Color)GetValue(OnSurfaceProperty); set => SetValue(OnSurfaceProperty, value); }
        public Color Primary { get => (Color)GetValue(PrimaryProperty); set => SetValue(PrimaryProperty, value); }
        public Color PrimaryVariant { get => (Color)GetValue(PrimaryVariantProperty); set => SetValue(PrimaryVariantProperty, value); }
        public Color Secondary { get => (Color)GetValue(SecondaryProperty); set => SetValue(SecondaryProperty, value); }
        public Color SecondaryVariant { get => (Color)GetValue(SecondaryVariantProperty); set => SetValue(SecondaryVariantProperty, value); }
        public Color Surface { get => (Color)GetValue(SurfaceProperty); set => SetValue(SurfaceProperty, value); }
    }

    /// <summary>
    /// Only a colour configuration is held here; XF.Material's configuration also carries a font
    /// configuration, which this stub lacks.
    /// </summary>
    public class MaterialConfiguration : BindableObject
    {
        public static readonly BindableProperty ColorConfigurationProperty = BindableProperty.Create(nameof(ColorConfiguration),
            typeof(MaterialColorConfiguration), typeof(MaterialConfiguration), null);

        public MaterialColorConfiguration ColorConfiguration
        {
            get => (MaterialColorConfiguration)GetValue(ColorConfigurationProperty);
            set => SetValue(ColorConfigurationProperty, value);
        }
    }
}

namespace XF.Material.Forms
{
    public static class Material
    {
        public static void Init(Application app) => Init(app, (MaterialConfiguration)null);

        public static void Init(Application app, string configurationResourceKey)
        {
            if (!app.Resources.TryGetValue(configurationResourceKey, out var value) || !(value is MaterialConfiguration configuration))
                throw new ArgumentException("No MaterialConfiguration resource with the key " + configurationResourceKey);
            Init(app, configuration);
        }

        /// <summary>
        /// Only colour resources are added; unlike XF.Material's Init, no font or type-scale
        /// resources are registered here.
        /// </summary>
        public static void Init(Application app, MaterialConfiguration configuration)
        {
            var colors = configuration?.ColorConfiguration ?? new MaterialColorConfiguration();
            foreach (var field in typeof(MaterialColorConfiguration).GetFields())
            {
                if (field.GetValue(null) is BindableProperty property)
                    app.Resources["Material.Color." + property.PropertyName] = colors.GetValue(property);
            }
        }

        public static T GetResource<T>(string key)
        {
            var resources = Application.Current?.Resources;
            if (resources != null && resources.TryGetValue(key, out var value) && value is T result)
                return result;
            return default(T);
        }
    }
}

namespace XF.Material.Forms.Models { class NamespacePlaceholder { } }
namespace XF.Material.Forms.ResourceLoaders { class NamespacePlaceholder { } }
