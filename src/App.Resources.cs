/*
 * Fills the App's resource dictionary with named colors, per-platform font families, label styles
 * and a material color configuration, recording each item's App.xaml position for diagnostics.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::System.Threading.Tasks;
using global::Xamarin.Forms.Xaml.Diagnostics;
using global::Xamarin.Forms;
using global::Xamarin.Forms.Xaml;
namespace ZalmeDex {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("App.xaml")]
    public partial class App : global::Xamarin.Forms.Application {
        
        /// <summary>
        /// When the resource loader or a XAML file provider can supply App.xaml, loading goes to
        /// __InitComponentRuntime instead. Otherwise entries are added in order, so each
        /// StaticResource key must already be added before a setter refers to it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery resourceLoadingQuery = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
            resourceLoadingQuery.AssemblyName = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly.GetName();
            resourceLoadingQuery.ResourcePath = "App.xaml";
            resourceLoadingQuery.Instance = this;
            if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoadingQuery)) {
                __InitComponentRuntime(); return;
            }
            if ((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) && (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null))
            {
                __InitComponentRuntime(); return;
            }
            Color __ResourceColorValue0 = new Color(1d, 1d, 1d, 1d);
            Color __ResourceColorValue1 = new Color(1d, 1d, 1d, 0.7490196228027344d);
            Color __ResourceColorValue2 = new Color(0.1882352977991104d, 0.38823530077934265d, 0.9607843160629272d, 1d);
            Color __ResourceColorValue3 = new Color(0.1882352977991104d, 0.38823530077934265d, 0.9607843160629272d, 0.7490196228027344d);
            Color __ResourceColorValue4 = new Color(1d, 0.929411768913269d, 0d, 1d);
            Color __ResourceColorValue5 = new Color(0.2823529541492462d, 0.30980393290519714d, 0.38823530077934265d, 1d);
            Color __ResourceColorValue6 = new Color(1d, 0.32156863808631897d, 0.32156863808631897d, 1d);
            Color __ResourceColorValue7 = new Color(0.95686274766922d, 0.9647058844566345d, 0.9803921580314636d, 1d);
            Color __ResourceColorValue8 = new Color(0.1882352977991104d, 0.38823530077934265d, 0.9607843160629272d, 1d);
            Color __ResourceColorValue9 = new Color(1d, 0.3686274588108063d, 0.3019607961177826d, 1d);
            Color __ResourceColorValue10 = new Color(0.686274528503418d, 0.7019608020782471d, 0.7450980544090271d, 1d);
            Color __ResourceColorValue11 = new Color(0d, 0d, 0d, 1d);
            Color __ResourceColorValue12 = new Color(0.03921568766236305d, 0.7921568751335144d, 0.5686274766921997d, 1d);
            On ForResourceKey0 = new On();
            On ForResourceKey1 = new On();
            OnPlatform<string> __ResourceStructValue0 = new OnPlatform<string>();
            On ForResourceKey2 = new On();
            On ForResourceKey3 = new On();
            OnPlatform<string> __ResourceStructValue1 = new OnPlatform<string>();
            On ForResourceKey4 = new On();
            On ForResourceKey5 = new On();
            OnPlatform<string> __ResourceStructValue2 = new OnPlatform<string>();
            On ForResourceKey6 = new On();
            On ForResourceKey7 = new On();
            OnPlatform<string> __ResourceStructValue3 = new OnPlatform<string>();
            On ForResourceKey8 = new On();
            On ForResourceKey9 = new On();
            OnPlatform<string> __ResourceStructValue4 = new OnPlatform<string>();
            OnPlatform<Color> __ResourceStructValue5 = new OnPlatform<Color>();
            StaticResourceExtension __ResourceExtension0 = new StaticResourceExtension();
            Setter __Setter0 = new Setter();
            Setter __Setter1 = new Setter();
            StaticResourceExtension __ResourceExtension1 = new StaticResourceExtension();
            Setter __Setter2 = new Setter();
            Style __StyleForTypeLabel3 = new Style(typeof(Label));
            Setter __Setter3 = new Setter();
            Setter __Setter4 = new Setter();
            Setter __Setter5 = new Setter();
            Style __StyleForTypeLabel4 = new Style(typeof(Label));
            Setter __Setter6 = new Setter();
            Setter __Setter7 = new Setter();
            StaticResourceExtension __ResourceExtension2 = new StaticResourceExtension();
            Setter __Setter8 = new Setter();
            Setter __Setter9 = new Setter();
            Style __StyleForTypeLabel5 = new Style(typeof(Label));
            Setter __Setter10 = new Setter();
            Setter __Setter11 = new Setter();
            StaticResourceExtension __ResourceExtension3 = new StaticResourceExtension();
            Setter __Setter12 = new Setter();
            Setter __Setter13 = new Setter();
            Style __StyleForTypeLabel6 = new Style(typeof(Label));
            Setter __Setter14 = new Setter();
            Setter __Setter15 = new Setter();
            StaticResourceExtension __ResourceExtension4 = new StaticResourceExtension();
            Setter __Setter16 = new Setter();
            Setter __Setter17 = new Setter();
            Style __StyleForTypeLabel7 = new Style(typeof(Label));
            Setter __Setter18 = new Setter();
            Setter __Setter19 = new Setter();
            StaticResourceExtension __ResourceExtension5 = new StaticResourceExtension();
            Setter __Setter20 = new Setter();
            Setter __Setter21 = new Setter();
            Style __StyleForTypeLabel8 = new Style(typeof(Label));
            Setter __Setter22 = new Setter();
            StaticResourceExtension __ResourceExtension6 = new StaticResourceExtension();
            Setter __Setter23 = new Setter();
            Setter __Setter24 = new Setter();
            Setter __Setter25 = new Setter();
            Setter __Setter26 = new Setter();
            Style __StyleForTypeLabel9 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension7 = new StaticResourceExtension();
            Setter __Setter27 = new Setter();
            Setter __Setter28 = new Setter();
            Setter __Setter29 = new Setter();
            Style __StyleForTypeLabel10 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension8 = new StaticResourceExtension();
            Setter __Setter30 = new Setter();
            Setter __Setter31 = new Setter();
            Setter __Setter32 = new Setter();
            Setter __Setter33 = new Setter();
            Style __StyleForTypeLabel11 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension9 = new StaticResourceExtension();
            Setter __Setter34 = new Setter();
            Setter __Setter35 = new Setter();
            Style __StyleForTypeLabel12 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension10 = new StaticResourceExtension();
            Setter __Setter36 = new Setter();
            Setter __Setter37 = new Setter();
            Setter __Setter38 = new Setter();
            Style __StyleForTypeLabel13 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension11 = new StaticResourceExtension();
            Setter __Setter39 = new Setter();
            Setter __Setter40 = new Setter();
            Setter __Setter41 = new Setter();
            Style __StyleForTypeLabel14 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension12 = new StaticResourceExtension();
            Setter __Setter42 = new Setter();
            Setter __Setter43 = new Setter();
            Setter __Setter44 = new Setter();
            Style __StyleForTypeLabel15 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension13 = new StaticResourceExtension();
            Setter __Setter45 = new Setter();
            StaticResourceExtension __ResourceExtension14 = new StaticResourceExtension();
            Setter __Setter46 = new Setter();
            Setter __Setter47 = new Setter();
            Style __StyleForTypeLabel16 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension15 = new StaticResourceExtension();
            Setter __Setter48 = new Setter();
            StaticResourceExtension __ResourceExtension16 = new StaticResourceExtension();
            Setter __Setter49 = new Setter();
            Setter __Setter50 = new Setter();
            Setter __Setter51 = new Setter();
            Style __StyleForTypeLabel17 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension17 = new StaticResourceExtension();
            Setter __Setter52 = new Setter();
            StaticResourceExtension __ResourceExtension18 = new StaticResourceExtension();
            Setter __Setter53 = new Setter();
            Setter __Setter54 = new Setter();
            Style __StyleForTypeLabel18 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension19 = new StaticResourceExtension();
            Setter __Setter56 = new Setter();
            StaticResourceExtension __ResourceExtension20 = new StaticResourceExtension();
            Setter __Setter57 = new Setter();
            Setter __Setter58 = new Setter();
            Style __StyleForTypeLabel19 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension21 = new StaticResourceExtension();
            Setter __Setter59 = new Setter();
            Setter __Setter60 = new Setter();
            Setter __Setter61 = new Setter();
            Style __StyleForTypeLabel20 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension22 = new StaticResourceExtension();
            Setter __Setter62 = new Setter();
            StaticResourceExtension __ResourceExtension23 = new StaticResourceExtension();
            Setter __Setter63 = new Setter();
            Setter __Setter64 = new Setter();
            Setter __Setter65 = new Setter();
            Style __StyleForTypeLabel21 = new Style(typeof(Label));
            StaticResourceExtension __ResourceExtension24 = new StaticResourceExtension();
            Setter __Setter66 = new Setter();
            StaticResourceExtension __ResourceExtension25 = new StaticResourceExtension();
            Setter __Setter67 = new Setter();
            Setter __Setter68 = new Setter();
            Setter __Setter69 = new Setter();
            Style __StyleForTypeLabel22 = new Style(typeof(Label));
            Color __ResourceColorValue13 = new Color(0.14901961386203766d, 0.21960784494876862d, 0.3490196168422699d, 0.20000000298023224d);
            global::XF.Material.Forms.Resources.MaterialColorConfiguration __ResourceStructValue6 = new global::XF.Material.Forms.Resources.MaterialColorConfiguration();
            StaticResourceExtension __ResourceExtension27 = new StaticResourceExtension();
            global::XF.Material.Forms.Resources.MaterialConfiguration __ResourceStructValue7 = new global::XF.Material.Forms.Resources.MaterialConfiguration();
            global::ZalmeDex.App @__Instance = this;
            global::ZalmeDex.App __Instance0 = @__Instance;
            global::Xamarin.Forms.Internals.INameScope __namescope = global::Xamarin.Forms.Internals.NameScope.GetNameScope((global::Xamarin.Forms.BindableObject)@__Instance) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope((global::Xamarin.Forms.BindableObject)__Instance0, (global::Xamarin.Forms.Internals.INameScope)__namescope);
            global::Xamarin.Forms.Internals.NameScope namescope = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope0 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope1 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope2 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope3 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope4 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope5 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope6 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope7 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope8 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope9 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope10 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope11 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope12 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope13 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope14 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope15 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope16 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope17 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope18 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope19 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope20 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope21 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope22 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope23 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope24 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope25 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope26 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope27 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope28 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope29 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope30 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope31 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope32 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope33 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope34 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope35 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope36 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope37 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope38 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope39 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope40 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope41 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope42 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope43 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope44 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope45 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope46 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope47 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope48 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope49 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope50 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope51 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope52 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope53 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope54 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope55 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope56 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope57 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope58 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope59 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope60 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope namescope61 = new global::Xamarin.Forms.Internals.NameScope();
            __Instance0.Resources.Add("WhiteColor", __ResourceColorValue0);
            __Instance0.Resources.Add("TransparentWhiteColor", __ResourceColorValue1);
            __Instance0.Resources.Add("BlueColor", __ResourceColorValue2);
            __Instance0.Resources.Add("TransparentBlueColor", __ResourceColorValue3);
            __Instance0.Resources.Add("BrightYellowColor", __ResourceColorValue4);
            __Instance0.Resources.Add("GrayColor", __ResourceColorValue5);
            __Instance0.Resources.Add("ErrorColor", __ResourceColorValue6);
            __Instance0.Resources.Add("BackgroundGrayColor", __ResourceColorValue7);
            __Instance0.Resources.Add("ToolbarBlueColor", __ResourceColorValue8);
            __Instance0.Resources.Add("OrangeColor", __ResourceColorValue9);
            __Instance0.Resources.Add("ProfileGrayColor", __ResourceColorValue10);
            __Instance0.Resources.Add("BlackColor", __ResourceColorValue11);
            __Instance0.Resources.Add("GreenColor", __ResourceColorValue12);
            On __valueForPlatformKey0 = ForResourceKey0;
            System.Collections.Generic.List<string> __ResourceListValue0 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue0).Add("Android");
            __valueForPlatformKey0.Platform = __ResourceListValue0;
            ForResourceKey0.Value = "OpenSans-ExtraBold.ttf#Open Sans";
            __ResourceStructValue0.Platforms.Add(ForResourceKey0);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey0, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 24, 14);
            On __valueForPlatformKey1 = ForResourceKey1;
            System.Collections.Generic.List<string> __ResourceListValue1 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue1).Add("iOS");
            __valueForPlatformKey1.Platform = __ResourceListValue1;
            ForResourceKey1.Value = "OpenSans-ExtraBold";
            __ResourceStructValue0.Platforms.Add(ForResourceKey1);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey1, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 25, 14);
            __Instance0.Resources.Add("ExtraBoldFont", __ResourceStructValue0);
            On __valueForPlatformKey2 = ForResourceKey2;
            System.Collections.Generic.List<string> __ResourceListValue2 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue2).Add("Android");
            __valueForPlatformKey2.Platform = __ResourceListValue2;
            ForResourceKey2.Value = "OpenSans-Bold.ttf#Open Sans";
            __ResourceStructValue1.Platforms.Add(ForResourceKey2);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey2, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 28, 14);
            On __valueForPlatformKey3 = ForResourceKey3;
            System.Collections.Generic.List<string> __ResourceListValue3 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue3).Add("iOS");
            __valueForPlatformKey3.Platform = __ResourceListValue3;
            ForResourceKey3.Value = "OpenSans-Bold";
            __ResourceStructValue1.Platforms.Add(ForResourceKey3);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey3, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 29, 14);
            __Instance0.Resources.Add("BoldFont", __ResourceStructValue1);
            On __valueForPlatformKey4 = ForResourceKey4;
            System.Collections.Generic.List<string> __ResourceListValue4 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue4).Add("Android");
            __valueForPlatformKey4.Platform = __ResourceListValue4;
            ForResourceKey4.Value = "OpenSans-SemiBold.ttf#Open Sans";
            __ResourceStructValue2.Platforms.Add(ForResourceKey4);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey4, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 32, 14);
            On __valueForPlatformKey5 = ForResourceKey5;
            System.Collections.Generic.List<string> __ResourceListValue5 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue5).Add("iOS");
            __valueForPlatformKey5.Platform = __ResourceListValue5;
            ForResourceKey5.Value = "OpenSans-SemiBold";
            __ResourceStructValue2.Platforms.Add(ForResourceKey5);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey5, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 33, 14);
            __Instance0.Resources.Add("SemiBoldFont", __ResourceStructValue2);
            On __valueForPlatformKey6 = ForResourceKey6;
            System.Collections.Generic.List<string> __ResourceListValue6 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue6).Add("Android");
            __valueForPlatformKey6.Platform = __ResourceListValue6;
            ForResourceKey6.Value = "OpenSans-Regular.ttf#Open Sans";
            __ResourceStructValue3.Platforms.Add(ForResourceKey6);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey6, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 36, 14);
            On __valueForPlatformKey7 = ForResourceKey7;
            System.Collections.Generic.List<string> __ResourceListValue7 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue7).Add("iOS");
            __valueForPlatformKey7.Platform = __ResourceListValue7;
            ForResourceKey7.Value = "OpenSans-Regular";
            __ResourceStructValue3.Platforms.Add(ForResourceKey7);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey7, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 37, 14);
            __Instance0.Resources.Add("RegularFont", __ResourceStructValue3);
            On __valueForPlatformKey8 = ForResourceKey8;
            System.Collections.Generic.List<string> __ResourceListValue8 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue8).Add("Android");
            __valueForPlatformKey8.Platform = __ResourceListValue8;
            ForResourceKey8.Value = "OpenSans-Light.ttf#Open Sans";
            __ResourceStructValue4.Platforms.Add(ForResourceKey8);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey8, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 40, 14);
            On __valueForPlatformKey9 = ForResourceKey9;
            System.Collections.Generic.List<string> __ResourceListValue9 = new System.Collections.Generic.List<string>(1);
            ((System.Collections.Generic.ICollection<string>)__ResourceListValue9).Add("iOS");
            __valueForPlatformKey9.Platform = __ResourceListValue9;
            ForResourceKey9.Value = "OpenSans-Light";
            __ResourceStructValue4.Platforms.Add(ForResourceKey9);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(ForResourceKey9, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 41, 14);
            __Instance0.Resources.Add("LightFont", __ResourceStructValue4);
            __ResourceStructValue5.iOS = new Color(0d, 0d, 0d, 1d);
            __ResourceStructValue5.Android = new Color(1d, 1d, 1d, 1d);
            __Instance0.Resources.Add("NavColor", __ResourceStructValue5);
            __Setter0.Property = Label.FontFamilyProperty;
            __ResourceExtension0.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue0 = __ResourceExtension0;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider0 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider0 = __serviceProvider0;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider1 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter0,
                        __StyleForTypeLabel3,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), namescope);
            __valueProvider0.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider1);
            __valueProvider0.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider1);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver0 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver0.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver0.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver0.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider0.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver0, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider0.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(48, 43)));
            object __value0 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue0).ProvideValue(__serviceProvider0);
            __Setter0.Value = __value0;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value0, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 48, 43);
            __StyleForTypeLabel3.Setters.Add(__Setter0);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter0, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 48, 14);
            __Setter1.Property = Label.FontSizeProperty;
            __Setter1.Value = "16";
            global::Xamarin.Forms.FontSizeConverter __converter0 = new global::Xamarin.Forms.FontSizeConverter();
            string __value1 = "16";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider1 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider2 = __serviceProvider1;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider3 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter1,
                        __StyleForTypeLabel3,
                        __Instance0,
                    }, Label.FontSizeProperty, namescope0);
            __valueProvider2.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider3);
            __valueProvider2.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider3);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver1 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver1.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver1.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver1.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider1.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver1, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider2.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(49, 41)));
            __Setter1.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter0).ConvertFromInvariantString(__value1, __serviceProvider1);
            __StyleForTypeLabel3.Setters.Add(__Setter1);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter1, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 49, 14);
            __Setter2.Property = Label.TextColorProperty;
            __ResourceExtension1.Key = "NavColor";
            StaticResourceExtension __pexpressionvalue1 = __ResourceExtension1;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider2 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider4 = __serviceProvider2;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider5 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter2,
                        __StyleForTypeLabel3,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope1);
            __valueProvider4.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider5);
            __valueProvider4.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider5);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver2 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver2.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver2.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver2.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider2.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver2, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider4.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(50, 42)));
            object __value2 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue1).ProvideValue(__serviceProvider2);
            __Setter2.Value = __value2;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value2, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 50, 42);
            __StyleForTypeLabel3.Setters.Add(__Setter2);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter2, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 50, 14);
            __Instance0.Resources.Add("NavBarTitleStyle", __StyleForTypeLabel3);
            __Setter3.Property = Label.TextColorProperty;
            __Setter3.Value = "Blue";
            __Setter3.Value = global::Xamarin.Forms.Color.Blue;
            __StyleForTypeLabel4.Setters.Add(__Setter3);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter3, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 54, 14);
            __Setter4.Property = Label.FontSizeProperty;
            __Setter4.Value = "20";
            global::Xamarin.Forms.FontSizeConverter __converter1 = new global::Xamarin.Forms.FontSizeConverter();
            string __value3 = "20";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider3 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider6 = __serviceProvider3;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider7 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter4,
                        __StyleForTypeLabel4,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope2);
            __valueProvider6.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider7);
            __valueProvider6.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider7);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver3 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver3.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver3.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver3.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider3.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver3, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider6.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(55, 44)));
            __Setter4.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter1).ConvertFromInvariantString(__value3, __serviceProvider3);
            __StyleForTypeLabel4.Setters.Add(__Setter4);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter4, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 55, 14);
            __Setter5.Property = Label.FontAttributesProperty;
            __Setter5.Value = "Bold";
            __Setter5.Value = new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold");
            __StyleForTypeLabel4.Setters.Add(__Setter5);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter5, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 56, 14);
            __Instance0.Resources.Add("labelPageHeadingStyle", __StyleForTypeLabel4);
            __Setter6.Property = Label.TextColorProperty;
            __Setter6.Value = "#000000";
            __Setter6.Value = new Color(0d, 0d, 0d, 1d);
            __StyleForTypeLabel5.Setters.Add(__Setter6);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter6, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 60, 14);
            __Setter7.Property = Label.FontSizeProperty;
            __Setter7.Value = "18";
            global::Xamarin.Forms.FontSizeConverter __converter2 = new global::Xamarin.Forms.FontSizeConverter();
            string __value4 = "18";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider4 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider8 = __serviceProvider4;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider9 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter7,
                        __StyleForTypeLabel5,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope3);
            __valueProvider8.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider9);
            __valueProvider8.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider9);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver4 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver4.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver4.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver4.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider4.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver4, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider8.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(61, 44)));
            __Setter7.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter2).ConvertFromInvariantString(__value4, __serviceProvider4);
            __StyleForTypeLabel5.Setters.Add(__Setter7);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter7, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 61, 14);
            __Setter8.Property = Label.FontFamilyProperty;
            __ResourceExtension2.Key = "BoldFont";
            StaticResourceExtension __pexpressionvalue2 = __ResourceExtension2;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider5 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider10 = __serviceProvider5;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider11 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter8,
                        __StyleForTypeLabel5,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope4);
            __valueProvider10.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider11);
            __valueProvider10.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider11);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver5 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver5.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver5.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver5.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver5, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider10.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(62, 46)));
            object __value5 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue2).ProvideValue(__serviceProvider5);
            __Setter8.Value = __value5;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value5, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 62, 46);
            __StyleForTypeLabel5.Setters.Add(__Setter8);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter8, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 62, 14);
            __Setter9.Property = View.MarginProperty;
            __Setter9.Value = "5";
            __Setter9.Value = new Thickness(5d);
            __StyleForTypeLabel5.Setters.Add(__Setter9);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter9, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 63, 14);
            __Instance0.Resources.Add("MainlabelHeadingStyle", __StyleForTypeLabel5);
            __Setter10.Property = Label.TextColorProperty;
            __Setter10.Value = "#000000";
            __Setter10.Value = new Color(0d, 0d, 0d, 1d);
            __StyleForTypeLabel6.Setters.Add(__Setter10);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter10, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 67, 14);
            __Setter11.Property = Label.FontSizeProperty;
            __Setter11.Value = "16";
            global::Xamarin.Forms.FontSizeConverter __converter3 = new global::Xamarin.Forms.FontSizeConverter();
            string __value6 = "16";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider6 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider12 = __serviceProvider6;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider13 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter11,
                        __StyleForTypeLabel6,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope5);
            __valueProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider13);
            __valueProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider13);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver6 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver6.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver6.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver6.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider6.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver6, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(68, 44)));
            __Setter11.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter3).ConvertFromInvariantString(__value6, __serviceProvider6);
            __StyleForTypeLabel6.Setters.Add(__Setter11);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter11, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 68, 14);
            __Setter12.Property = Label.FontFamilyProperty;
            __ResourceExtension3.Key = "BoldFont";
            StaticResourceExtension __pexpressionvalue3 = __ResourceExtension3;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider7 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider14 = __serviceProvider7;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider15 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter12,
                        __StyleForTypeLabel6,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope6);
            __valueProvider14.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider15);
            __valueProvider14.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider15);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver7 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver7.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver7.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver7.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider7.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver7, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider14.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(69, 43)));
            object __value7 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue3).ProvideValue(__serviceProvider7);
            __Setter12.Value = __value7;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value7, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 69, 43);
            __StyleForTypeLabel6.Setters.Add(__Setter12);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter12, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 69, 14);
            __Setter13.Property = View.MarginProperty;
            __Setter13.Value = "5";
            __Setter13.Value = new Thickness(5d);
            __StyleForTypeLabel6.Setters.Add(__Setter13);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter13, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 70, 14);
            __Instance0.Resources.Add("labelHeadingStyle", __StyleForTypeLabel6);
            __Setter14.Property = Label.TextColorProperty;
            __Setter14.Value = "#000000";
            __Setter14.Value = new Color(0d, 0d, 0d, 1d);
            __StyleForTypeLabel7.Setters.Add(__Setter14);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter14, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 73, 14);
            __Setter15.Property = Label.FontSizeProperty;
            __Setter15.Value = "18";
            global::Xamarin.Forms.FontSizeConverter __converter4 = new global::Xamarin.Forms.FontSizeConverter();
            string __value8 = "18";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider8 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider16 = __serviceProvider8;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider17 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter15,
                        __StyleForTypeLabel7,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope7);
            __valueProvider16.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider17);
            __valueProvider16.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider17);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver8 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver8.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver8.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver8.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider8.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver8, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider16.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(74, 44)));
            __Setter15.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter4).ConvertFromInvariantString(__value8, __serviceProvider8);
            __StyleForTypeLabel7.Setters.Add(__Setter15);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter15, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 74, 14);
            __Setter16.Property = Label.FontFamilyProperty;
            __ResourceExtension4.Key = "BoldFont";
            StaticResourceExtension __pexpressionvalue4 = __ResourceExtension4;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider9 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider18 = __serviceProvider9;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider19 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter16,
                        __StyleForTypeLabel7,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope8);
            __valueProvider18.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider19);
            __valueProvider18.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider19);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver9 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver9.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver9.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver9.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider9.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver9, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider18.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(75, 43)));
            object __value9 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue4).ProvideValue(__serviceProvider9);
            __Setter16.Value = __value9;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value9, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 75, 43);
            __StyleForTypeLabel7.Setters.Add(__Setter16);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter16, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 75, 14);
            __Setter17.Property = View.MarginProperty;
            __Setter17.Value = "5";
            __Setter17.Value = new Thickness(5d);
            __StyleForTypeLabel7.Setters.Add(__Setter17);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter17, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 76, 14);
            __Instance0.Resources.Add("loglabelHeadingStyle", __StyleForTypeLabel7);
            __Setter18.Property = Label.TextColorProperty;
            __Setter18.Value = "#254d8c";
            __Setter18.Value = new Color(0.14509804546833038d, 0.3019607961177826d, 0.5490196347236633d, 1d);
            __StyleForTypeLabel8.Setters.Add(__Setter18);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter18, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 79, 14);
            __Setter19.Property = Label.FontSizeProperty;
            __Setter19.Value = "16";
            global::Xamarin.Forms.FontSizeConverter __converter5 = new global::Xamarin.Forms.FontSizeConverter();
            string __value10 = "16";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider10 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider20 = __serviceProvider10;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider21 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter19,
                        __StyleForTypeLabel8,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope9);
            __valueProvider20.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider21);
            __valueProvider20.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider21);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver10 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver10.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver10.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver10.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider10.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver10, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider20.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(80, 44)));
            __Setter19.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter5).ConvertFromInvariantString(__value10, __serviceProvider10);
            __StyleForTypeLabel8.Setters.Add(__Setter19);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter19, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 80, 14);
            __Setter20.Property = Label.FontFamilyProperty;
            __ResourceExtension5.Key = "BoldFont";
            StaticResourceExtension __pexpressionvalue5 = __ResourceExtension5;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider11 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider22 = __serviceProvider11;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider23 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter20,
                        __StyleForTypeLabel8,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope10);
            __valueProvider22.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider23);
            __valueProvider22.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider23);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver11 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver11.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver11.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver11.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider11.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver11, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider22.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(81, 43)));
            object __value11 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue5).ProvideValue(__serviceProvider11);
            __Setter20.Value = __value11;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value11, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 81, 43);
            __StyleForTypeLabel8.Setters.Add(__Setter20);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter20, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 81, 14);
            __Setter21.Property = View.MarginProperty;
            __Setter21.Value = "5";
            __Setter21.Value = new Thickness(5d);
            __StyleForTypeLabel8.Setters.Add(__Setter21);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter21, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 82, 14);
            __Instance0.Resources.Add("logitemlabelHeadingStyle", __StyleForTypeLabel8);
            __Setter22.Property = Label.TextColorProperty;
            __Setter22.Value = "#242424";
            __Setter22.Value = new Color(0.1411764770746231d, 0.1411764770746231d, 0.1411764770746231d, 1d);
            __StyleForTypeLabel9.Setters.Add(__Setter22);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter22, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 85, 14);
            __Setter23.Property = Label.FontFamilyProperty;
            __ResourceExtension6.Key = "RegularFont";
            StaticResourceExtension __pexpressionvalue6 = __ResourceExtension6;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider12 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider24 = __serviceProvider12;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider25 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter23,
                        __StyleForTypeLabel9,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope11);
            __valueProvider24.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider25);
            __valueProvider24.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider25);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver12 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver12.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver12.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver12.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver12, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider24.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(86, 43)));
            object __value12 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue6).ProvideValue(__serviceProvider12);
            __Setter23.Value = __value12;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value12, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 86, 43);
            __StyleForTypeLabel9.Setters.Add(__Setter23);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter23, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 86, 14);
            __Setter24.Property = Label.FontSizeProperty;
            __Setter24.Value = "16";
            global::Xamarin.Forms.FontSizeConverter __converter6 = new global::Xamarin.Forms.FontSizeConverter();
            string __value13 = "16";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider13 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider26 = __serviceProvider13;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider27 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter24,
                        __StyleForTypeLabel9,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope12);
            __valueProvider26.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider27);
            __valueProvider26.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider27);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver13 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver13.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver13.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver13.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider13.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver13, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider26.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(87, 44)));
            __Setter24.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter6).ConvertFromInvariantString(__value13, __serviceProvider13);
            __StyleForTypeLabel9.Setters.Add(__Setter24);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter24, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 87, 14);
            __Setter25.Property = View.MarginProperty;
            __Setter25.Value = "5";
            __Setter25.Value = new Thickness(5d);
            __StyleForTypeLabel9.Setters.Add(__Setter25);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter25, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 88, 14);
            __Setter26.Property = Label.LineBreakModeProperty;
            __Setter26.Value = "WordWrap";
            __Setter26.Value = global::Xamarin.Forms.LineBreakMode.WordWrap;
            __StyleForTypeLabel9.Setters.Add(__Setter26);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter26, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 89, 14);
            __Instance0.Resources.Add("labelStyle", __StyleForTypeLabel9);
            __Setter27.Property = Label.FontFamilyProperty;
            __ResourceExtension7.Key = "ExtraBoldFont";
            StaticResourceExtension __pexpressionvalue7 = __ResourceExtension7;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider14 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider28 = __serviceProvider14;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider29 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter27,
                        __StyleForTypeLabel10,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope13);
            __valueProvider28.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider29);
            __valueProvider28.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider29);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver14 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver14.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver14.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver14.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider14.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver14, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider28.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(92, 43)));
            object __value14 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue7).ProvideValue(__serviceProvider14);
            __Setter27.Value = __value14;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value14, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 92, 43);
            __StyleForTypeLabel10.Setters.Add(__Setter27);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter27, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 92, 14);
            __Setter28.Property = Label.FontSizeProperty;
            __Setter28.Value = "18";
            global::Xamarin.Forms.FontSizeConverter __converter7 = new global::Xamarin.Forms.FontSizeConverter();
            string __value15 = "18";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider15 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider30 = __serviceProvider15;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider31 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter28,
                        __StyleForTypeLabel10,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope14);
            __valueProvider30.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider31);
            __valueProvider30.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider31);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver15 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver15.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver15.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver15.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider15.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver15, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider30.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(93, 41)));
            __Setter28.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter7).ConvertFromInvariantString(__value15, __serviceProvider15);
            __StyleForTypeLabel10.Setters.Add(__Setter28);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter28, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 93, 14);
            __Setter29.Property = View.MarginProperty;
            __Setter29.Value = "5";
            __Setter29.Value = new Thickness(5d);
            __StyleForTypeLabel10.Setters.Add(__Setter29);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter29, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 94, 14);
            __Instance0.Resources.Add("BookTitle", __StyleForTypeLabel10);
            __Setter30.Property = Label.FontFamilyProperty;
            __ResourceExtension8.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue8 = __ResourceExtension8;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider16 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider32 = __serviceProvider16;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider33 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter30,
                        __StyleForTypeLabel11,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope15);
            __valueProvider32.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider33);
            __valueProvider32.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider33);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver16 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver16.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver16.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver16.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider16.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver16, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider32.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(98, 43)));
            object __value16 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue8).ProvideValue(__serviceProvider16);
            __Setter30.Value = __value16;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value16, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 98, 43);
            __StyleForTypeLabel11.Setters.Add(__Setter30);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter30, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 98, 14);
            __Setter31.Property = VisualElement.OpacityProperty;
            __Setter31.Value = ".8";
            __Setter31.Value = 0.8d;
            __StyleForTypeLabel11.Setters.Add(__Setter31);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter31, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 99, 14);
            __Setter32.Property = Label.TextColorProperty;
            __Setter32.Value = "#000000";
            __Setter32.Value = new Color(0d, 0d, 0d, 1d);
            __StyleForTypeLabel11.Setters.Add(__Setter32);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter32, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 100, 14);
            __Setter33.Property = Label.FontSizeProperty;
            __Setter33.Value = "15";
            global::Xamarin.Forms.FontSizeConverter __converter8 = new global::Xamarin.Forms.FontSizeConverter();
            string __value17 = "15";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider17 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider34 = __serviceProvider17;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider35 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter33,
                        __StyleForTypeLabel11,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope16);
            __valueProvider34.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider35);
            __valueProvider34.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider35);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver17 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver17.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver17.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver17.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider17.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver17, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider34.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(101, 41)));
            __Setter33.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter8).ConvertFromInvariantString(__value17, __serviceProvider17);
            __StyleForTypeLabel11.Setters.Add(__Setter33);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter33, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 101, 14);
            __Instance0.Resources.Add("Author", __StyleForTypeLabel11);
            __Setter34.Property = Label.FontFamilyProperty;
            __ResourceExtension9.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue9 = __ResourceExtension9;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider18 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider36 = __serviceProvider18;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider37 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter34,
                        __StyleForTypeLabel12,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope17);
            __valueProvider36.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider37);
            __valueProvider36.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider37);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver18 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver18.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver18.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver18.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider18.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver18, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider36.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(105, 43)));
            object __value18 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue9).ProvideValue(__serviceProvider18);
            __Setter34.Value = __value18;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value18, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 105, 43);
            __StyleForTypeLabel12.Setters.Add(__Setter34);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter34, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 105, 14);
            __Setter35.Property = Label.FontSizeProperty;
            __Setter35.Value = "16";
            global::Xamarin.Forms.FontSizeConverter __converter9 = new global::Xamarin.Forms.FontSizeConverter();
            string __value19 = "16";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider19 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider38 = __serviceProvider19;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider39 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter35,
                        __StyleForTypeLabel12,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope18);
            __valueProvider38.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider39);
            __valueProvider38.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider39);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver19 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver19.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver19.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver19.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider19.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver19, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider38.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(106, 41)));
            __Setter35.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter9).ConvertFromInvariantString(__value19, __serviceProvider19);
            __StyleForTypeLabel12.Setters.Add(__Setter35);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter35, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 106, 14);
            __Instance0.Resources.Add("AuthorTitle", __StyleForTypeLabel12);
            __Setter36.Property = Label.FontFamilyProperty;
            __ResourceExtension10.Key = "BoldFont";
            StaticResourceExtension __pexpressionvalue10 = __ResourceExtension10;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider20 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider40 = __serviceProvider20;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider41 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter36,
                        __StyleForTypeLabel13,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope19);
            __valueProvider40.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider41);
            __valueProvider40.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider41);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver20 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver20.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver20.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver20.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider20.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver20, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider40.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(109, 43)));
            object __value20 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue10).ProvideValue(__serviceProvider20);
            __Setter36.Value = __value20;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value20, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 109, 43);
            __StyleForTypeLabel13.Setters.Add(__Setter36);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter36, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 109, 14);
            __Setter37.Property = Label.FontSizeProperty;
            __Setter37.Value = "18";
            global::Xamarin.Forms.FontSizeConverter __converter10 = new global::Xamarin.Forms.FontSizeConverter();
            string __value21 = "18";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider21 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider42 = __serviceProvider21;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider43 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter37,
                        __StyleForTypeLabel13,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope20);
            __valueProvider42.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider43);
            __valueProvider42.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider43);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver21 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver21.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver21.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver21.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider21.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver21, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider42.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(110, 41)));
            __Setter37.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter10).ConvertFromInvariantString(__value21, __serviceProvider21);
            __StyleForTypeLabel13.Setters.Add(__Setter37);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter37, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 110, 14);
            __Setter38.Property = VisualElement.OpacityProperty;
            __Setter38.Value = ".8";
            __Setter38.Value = 0.8d;
            __StyleForTypeLabel13.Setters.Add(__Setter38);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter38, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 111, 14);
            __Instance0.Resources.Add("CollectionHeader", __StyleForTypeLabel13);
            __Setter39.Property = Label.FontFamilyProperty;
            __ResourceExtension11.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue11 = __ResourceExtension11;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider22 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider44 = __serviceProvider22;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider45 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter39,
                        __StyleForTypeLabel14,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope21);
            __valueProvider44.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider45);
            __valueProvider44.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider45);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver22 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver22.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver22.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver22.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider22.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver22, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider44.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(115, 43)));
            object __value22 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue11).ProvideValue(__serviceProvider22);
            __Setter39.Value = __value22;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value22, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 115, 43);
            __StyleForTypeLabel14.Setters.Add(__Setter39);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter39, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 115, 14);
            __Setter40.Property = Label.FontSizeProperty;
            __Setter40.Value = "15";
            global::Xamarin.Forms.FontSizeConverter __converter11 = new global::Xamarin.Forms.FontSizeConverter();
            string __value23 = "15";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider23 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider46 = __serviceProvider23;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider47 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter40,
                        __StyleForTypeLabel14,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope22);
            __valueProvider46.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider47);
            __valueProvider46.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider47);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver23 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver23.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver23.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver23.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider23.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver23, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider46.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(116, 41)));
            __Setter40.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter11).ConvertFromInvariantString(__value23, __serviceProvider23);
            __StyleForTypeLabel14.Setters.Add(__Setter40);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter40, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 116, 14);
            __Setter41.Property = VisualElement.OpacityProperty;
            __Setter41.Value = ".8";
            __Setter41.Value = 0.8d;
            __StyleForTypeLabel14.Setters.Add(__Setter41);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter41, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 117, 14);
            __Instance0.Resources.Add("CollectionHeader1", __StyleForTypeLabel14);
            __Setter42.Property = Label.FontFamilyProperty;
            __ResourceExtension12.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue12 = __ResourceExtension12;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider24 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider48 = __serviceProvider24;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider49 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter42,
                        __StyleForTypeLabel15,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope23);
            __valueProvider48.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider49);
            __valueProvider48.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider49);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver24 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver24.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver24.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver24.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider24.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver24, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider48.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(121, 43)));
            object __value24 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue12).ProvideValue(__serviceProvider24);
            __Setter42.Value = __value24;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value24, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 121, 43);
            __StyleForTypeLabel15.Setters.Add(__Setter42);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter42, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 121, 14);
            __Setter43.Property = Label.FontSizeProperty;
            __Setter43.Value = "14";
            global::Xamarin.Forms.FontSizeConverter __converter12 = new global::Xamarin.Forms.FontSizeConverter();
            string __value25 = "14";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider25 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider50 = __serviceProvider25;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider51 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter43,
                        __StyleForTypeLabel15,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope24);
            __valueProvider50.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider51);
            __valueProvider50.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider51);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver25 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver25.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver25.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver25.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider25.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver25, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider50.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(122, 41)));
            __Setter43.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter12).ConvertFromInvariantString(__value25, __serviceProvider25);
            __StyleForTypeLabel15.Setters.Add(__Setter43);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter43, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 122, 14);
            __Setter44.Property = VisualElement.OpacityProperty;
            __Setter44.Value = ".8";
            __Setter44.Value = 0.8d;
            __StyleForTypeLabel15.Setters.Add(__Setter44);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter44, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 123, 14);
            __Instance0.Resources.Add("CollectionLstlbl", __StyleForTypeLabel15);
            __Setter45.Property = Label.FontFamilyProperty;
            __ResourceExtension13.Key = "BoldFont";
            StaticResourceExtension __pexpressionvalue13 = __ResourceExtension13;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider26 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider52 = __serviceProvider26;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider53 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter45,
                        __StyleForTypeLabel16,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope25);
            __valueProvider52.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider53);
            __valueProvider52.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider53);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver26 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver26.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver26.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver26.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider26.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver26, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider52.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(127, 43)));
            object __value26 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue13).ProvideValue(__serviceProvider26);
            __Setter45.Value = __value26;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value26, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 127, 43);
            __StyleForTypeLabel16.Setters.Add(__Setter45);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter45, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 127, 14);
            __Setter46.Property = Label.TextColorProperty;
            __ResourceExtension14.Key = "BlueColor";
            StaticResourceExtension __pexpressionvalue14 = __ResourceExtension14;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider27 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider54 = __serviceProvider27;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider55 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter46,
                        __StyleForTypeLabel16,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope26);
            __valueProvider54.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider55);
            __valueProvider54.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider55);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver27 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver27.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver27.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver27.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider27.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver27, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider54.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(129, 25)));
            object __value27 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue14).ProvideValue(__serviceProvider27);
            __Setter46.Value = __value27;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value27, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 129, 25);
            __StyleForTypeLabel16.Setters.Add(__Setter46);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter46, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 128, 14);
            __Setter47.Property = Label.FontSizeProperty;
            __Setter47.Value = "18";
            global::Xamarin.Forms.FontSizeConverter __converter13 = new global::Xamarin.Forms.FontSizeConverter();
            string __value28 = "18";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider28 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider56 = __serviceProvider28;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider57 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter47,
                        __StyleForTypeLabel16,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope27);
            __valueProvider56.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider57);
            __valueProvider56.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider57);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver28 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver28.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver28.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver28.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider28.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver28, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider56.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(131, 25)));
            __Setter47.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter13).ConvertFromInvariantString(__value28, __serviceProvider28);
            __StyleForTypeLabel16.Setters.Add(__Setter47);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter47, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 130, 14);
            __Instance0.Resources.Add("EmployeesNameLabelStyle", __StyleForTypeLabel16);
            __Setter48.Property = Label.FontFamilyProperty;
            __ResourceExtension15.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue15 = __ResourceExtension15;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider29 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider58 = __serviceProvider29;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider59 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter48,
                        __StyleForTypeLabel17,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope28);
            __valueProvider58.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider59);
            __valueProvider58.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider59);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver29 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver29.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver29.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver29.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider29.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver29, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider58.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(134, 43)));
            object __value29 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue15).ProvideValue(__serviceProvider29);
            __Setter48.Value = __value29;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value29, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 134, 43);
            __StyleForTypeLabel17.Setters.Add(__Setter48);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter48, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 134, 14);
            __Setter49.Property = Label.TextColorProperty;
            __ResourceExtension16.Key = "GrayColor";
            StaticResourceExtension __pexpressionvalue16 = __ResourceExtension16;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider30 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider60 = __serviceProvider30;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider61 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter49,
                        __StyleForTypeLabel17,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope29);
            __valueProvider60.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider61);
            __valueProvider60.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider61);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver30 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver30.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver30.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver30.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider30.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver30, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider60.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(136, 25)));
            object __value30 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue16).ProvideValue(__serviceProvider30);
            __Setter49.Value = __value30;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value30, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 136, 25);
            __StyleForTypeLabel17.Setters.Add(__Setter49);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter49, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 135, 14);
            __Setter50.Property = Label.FontSizeProperty;
            __Setter50.Value = "16";
            global::Xamarin.Forms.FontSizeConverter __converter14 = new global::Xamarin.Forms.FontSizeConverter();
            string __value31 = "16";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider31 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider62 = __serviceProvider31;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider63 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter50,
                        __StyleForTypeLabel17,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope30);
            __valueProvider62.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider63);
            __valueProvider62.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider63);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver31 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver31.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver31.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver31.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider31.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver31, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider62.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(138, 25)));
            __Setter50.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter14).ConvertFromInvariantString(__value31, __serviceProvider31);
            __StyleForTypeLabel17.Setters.Add(__Setter50);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter50, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 137, 14);
            __Setter51.Property = VisualElement.OpacityProperty;
            __Setter51.Value = "0.4";
            __Setter51.Value = 0.4d;
            __StyleForTypeLabel17.Setters.Add(__Setter51);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter51, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 139, 14);
            __Instance0.Resources.Add("CategoryLabelStyle", __StyleForTypeLabel17);
            __Setter52.Property = Label.FontFamilyProperty;
            __ResourceExtension17.Key = "RegularFont";
            StaticResourceExtension __pexpressionvalue17 = __ResourceExtension17;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider32 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider64 = __serviceProvider32;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider65 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter52,
                        __StyleForTypeLabel18,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope31);
            __valueProvider64.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider65);
            __valueProvider64.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider65);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver32 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver32.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver32.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver32.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider32.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver32, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider64.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(143, 43)));
            object __value32 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue17).ProvideValue(__serviceProvider32);
            __Setter52.Value = __value32;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value32, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 143, 43);
            __StyleForTypeLabel18.Setters.Add(__Setter52);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter52, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 143, 14);
            __Setter53.Property = Label.TextColorProperty;
            __ResourceExtension18.Key = "GrayColor";
            StaticResourceExtension __pexpressionvalue18 = __ResourceExtension18;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider33 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider66 = __serviceProvider33;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider67 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter53,
                        __StyleForTypeLabel18,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope32);
            __valueProvider66.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider67);
            __valueProvider66.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider67);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver33 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver33.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver33.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver33.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider33.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver33, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider66.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(145, 25)));
            object __value33 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue18).ProvideValue(__serviceProvider33);
            __Setter53.Value = __value33;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value33, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 145, 25);
            __StyleForTypeLabel18.Setters.Add(__Setter53);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter53, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 144, 14);
            __Setter54.Property = Label.FontSizeProperty;
            __Setter54.Value = "14";
            global::Xamarin.Forms.FontSizeConverter __converter15 = new global::Xamarin.Forms.FontSizeConverter();
            string __value34 = "14";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider34 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider68 = __serviceProvider34;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider69 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter54,
                        __StyleForTypeLabel18,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope33);
            __valueProvider68.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider69);
            __valueProvider68.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider69);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver34 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver34.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver34.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver34.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider34.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver34, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider68.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(147, 25)));
            __Setter54.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter15).ConvertFromInvariantString(__value34, __serviceProvider34);
            __StyleForTypeLabel18.Setters.Add(__Setter54);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter54, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 146, 14);
            __Instance0.Resources.Add("InfoLabelStyle", __StyleForTypeLabel18);
            __Setter56.Property = Label.FontFamilyProperty;
            __ResourceExtension19.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue19 = __ResourceExtension19;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider35 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider70 = __serviceProvider35;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider71 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter56,
                        __StyleForTypeLabel19,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope34);
            __valueProvider70.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider71);
            __valueProvider70.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider71);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver35 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver35.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver35.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver35.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider35.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver35, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider70.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(150, 43)));
            object __value35 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue19).ProvideValue(__serviceProvider35);
            __Setter56.Value = __value35;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value35, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 150, 43);
            __StyleForTypeLabel19.Setters.Add(__Setter56);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter56, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 150, 14);
            __Setter57.Property = Label.TextColorProperty;
            __ResourceExtension20.Key = "BlackColor";
            StaticResourceExtension __pexpressionvalue20 = __ResourceExtension20;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider36 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider72 = __serviceProvider36;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider73 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter57,
                        __StyleForTypeLabel19,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope35);
            __valueProvider72.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider73);
            __valueProvider72.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider73);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver36 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver36.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver36.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver36.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider36.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver36, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider72.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(152, 25)));
            object __value36 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue20).ProvideValue(__serviceProvider36);
            __Setter57.Value = __value36;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value36, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 152, 25);
            __StyleForTypeLabel19.Setters.Add(__Setter57);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter57, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 151, 14);
            __Setter58.Property = Label.FontSizeProperty;
            __Setter58.Value = "14";
            global::Xamarin.Forms.FontSizeConverter __converter16 = new global::Xamarin.Forms.FontSizeConverter();
            string __value37 = "14";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider37 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider74 = __serviceProvider37;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider75 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter58,
                        __StyleForTypeLabel19,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope36);
            __valueProvider74.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider75);
            __valueProvider74.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider75);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver37 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver37.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver37.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver37.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider37.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver37, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider74.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(154, 25)));
            __Setter58.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter16).ConvertFromInvariantString(__value37, __serviceProvider37);
            __StyleForTypeLabel19.Setters.Add(__Setter58);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter58, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 153, 14);
            __Instance0.Resources.Add("InfoLabelStyle1", __StyleForTypeLabel19);
            __Setter59.Property = Label.FontFamilyProperty;
            __ResourceExtension21.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue21 = __ResourceExtension21;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider38 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider76 = __serviceProvider38;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider77 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter59,
                        __StyleForTypeLabel20,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope37);
            __valueProvider76.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider77);
            __valueProvider76.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider77);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver38 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver38.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver38.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver38.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider38.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver38, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider76.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(157, 43)));
            object __value38 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue21).ProvideValue(__serviceProvider38);
            __Setter59.Value = __value38;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value38, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 157, 43);
            __StyleForTypeLabel20.Setters.Add(__Setter59);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter59, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 157, 14);
            __Setter60.Property = VisualElement.OpacityProperty;
            __Setter60.Value = ".8";
            __Setter60.Value = 0.8d;
            __StyleForTypeLabel20.Setters.Add(__Setter60);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter60, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 158, 14);
            __Setter61.Property = Label.FontSizeProperty;
            __Setter61.Value = "15";
            global::Xamarin.Forms.FontSizeConverter __converter17 = new global::Xamarin.Forms.FontSizeConverter();
            string __value39 = "15";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider39 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider78 = __serviceProvider39;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider79 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter61,
                        __StyleForTypeLabel20,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope38);
            __valueProvider78.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider79);
            __valueProvider78.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider79);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver39 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver39.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver39.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver39.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider39.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver39, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider78.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(159, 41)));
            __Setter61.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter17).ConvertFromInvariantString(__value39, __serviceProvider39);
            __StyleForTypeLabel20.Setters.Add(__Setter61);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter61, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 159, 14);
            __Instance0.Resources.Add("StepLabel", __StyleForTypeLabel20);
            __Setter62.Property = Label.FontFamilyProperty;
            __ResourceExtension22.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue22 = __ResourceExtension22;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider40 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider80 = __serviceProvider40;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider81 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter62,
                        __StyleForTypeLabel21,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope39);
            __valueProvider80.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider81);
            __valueProvider80.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider81);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver40 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver40.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver40.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver40.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider40.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver40, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider80.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(162, 43)));
            object __value40 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue22).ProvideValue(__serviceProvider40);
            __Setter62.Value = __value40;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value40, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 162, 43);
            __StyleForTypeLabel21.Setters.Add(__Setter62);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter62, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 162, 14);
            __Setter63.Property = Label.TextColorProperty;
            __ResourceExtension23.Key = "ErrorColor";
            StaticResourceExtension __pexpressionvalue23 = __ResourceExtension23;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider41 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider82 = __serviceProvider41;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider83 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter63,
                        __StyleForTypeLabel21,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope40);
            __valueProvider82.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider83);
            __valueProvider82.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider83);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver41 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver41.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver41.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver41.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider41.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver41, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider82.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(164, 25)));
            object __value41 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue23).ProvideValue(__serviceProvider41);
            __Setter63.Value = __value41;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value41, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 164, 25);
            __StyleForTypeLabel21.Setters.Add(__Setter63);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter63, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 163, 14);
            __Setter64.Property = Label.FontSizeProperty;
            __Setter64.Value = "14";
            global::Xamarin.Forms.FontSizeConverter __converter18 = new global::Xamarin.Forms.FontSizeConverter();
            string __value42 = "14";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider42 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider84 = __serviceProvider42;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider85 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter64,
                        __StyleForTypeLabel21,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope41);
            __valueProvider84.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider85);
            __valueProvider84.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider85);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver42 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver42.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver42.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver42.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider42.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver42, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider84.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(166, 25)));
            __Setter64.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter18).ConvertFromInvariantString(__value42, __serviceProvider42);
            __StyleForTypeLabel21.Setters.Add(__Setter64);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter64, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 165, 14);
            __Setter65.Property = VisualElement.OpacityProperty;
            __Setter65.Value = "0.4";
            __Setter65.Value = 0.4d;
            __StyleForTypeLabel21.Setters.Add(__Setter65);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter65, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 167, 14);
            __Instance0.Resources.Add("IncorrectAnsLabelStyle", __StyleForTypeLabel21);
            __Setter66.Property = Label.FontFamilyProperty;
            __ResourceExtension24.Key = "SemiBoldFont";
            StaticResourceExtension __pexpressionvalue24 = __ResourceExtension24;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider43 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider86 = __serviceProvider43;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider87 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter66,
                        __StyleForTypeLabel22,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope42);
            __valueProvider86.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider87);
            __valueProvider86.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider87);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver43 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver43.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver43.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver43.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider43.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver43, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider86.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(171, 43)));
            object __value43 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue24).ProvideValue(__serviceProvider43);
            __Setter66.Value = __value43;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value43, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 171, 43);
            __StyleForTypeLabel22.Setters.Add(__Setter66);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter66, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 171, 14);
            __Setter67.Property = Label.TextColorProperty;
            __ResourceExtension25.Key = "GreenColor";
            StaticResourceExtension __pexpressionvalue25 = __ResourceExtension25;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider44 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider88 = __serviceProvider44;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider89 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter67,
                        __StyleForTypeLabel22,
                        __Instance0,
                    }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Setter), "Value"), (global::Xamarin.Forms.Internals.INameScope)namescope43);
            __valueProvider88.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider89);
            __valueProvider88.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider89);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver44 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver44.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver44.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver44.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider44.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver44, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider88.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(173, 25)));
            object __value44 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue25).ProvideValue(__serviceProvider44);
            __Setter67.Value = __value44;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value44, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 173, 25);
            __StyleForTypeLabel22.Setters.Add(__Setter67);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter67, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 172, 14);
            __Setter68.Property = Label.FontSizeProperty;
            __Setter68.Value = "14";
            global::Xamarin.Forms.FontSizeConverter __converter19 = new global::Xamarin.Forms.FontSizeConverter();
            string __value45 = "14";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider45 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider90 = __serviceProvider45;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider91 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __Setter68,
                        __StyleForTypeLabel22,
                        __Instance0,
                    }, Label.FontSizeProperty, (global::Xamarin.Forms.Internals.INameScope)namescope44);
            __valueProvider90.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider91);
            __valueProvider90.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider91);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver45 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver45.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver45.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver45.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider45.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver45, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider90.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(175, 25)));
            __Setter68.Value = ((global::Xamarin.Forms.IExtendedTypeConverter)__converter19).ConvertFromInvariantString(__value45, __serviceProvider45);
            __StyleForTypeLabel22.Setters.Add(__Setter68);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter68, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 174, 14);
            __Setter69.Property = VisualElement.OpacityProperty;
            __Setter69.Value = "0.4";
            __Setter69.Value = 0.4d;
            __StyleForTypeLabel22.Setters.Add(__Setter69);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Setter69, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 176, 14);
            __Instance0.Resources.Add("correctAnsLabelStyle", __StyleForTypeLabel22);
            __Instance0.Resources.Add("DarkButtonBackground", __ResourceColorValue13);
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.BackgroundProperty, new Color(0.8509804010391235d, 0.8980392217636108d, 1d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.ErrorProperty, new Color(0.6901960968971252d, 0d, 0.125490203499794d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.OnBackgroundProperty, new Color(0d, 0d, 0d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.OnErrorProperty, new Color(1d, 1d, 1d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.OnPrimaryProperty, new Color(1d, 1d, 1d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.OnSecondaryProperty, new Color(1d, 1d, 1d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.OnSurfaceProperty, new Color(0d, 0d, 0d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.PrimaryProperty, new Color(0.14901961386203766d, 0.21960784494876862d, 0.3490196168422699d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.PrimaryVariantProperty, new Color(0d, 0d, 0d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.SecondaryProperty, new Color(0.14901961386203766d, 0.21960784494876862d, 0.3490196168422699d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.SecondaryVariantProperty, new Color(0d, 0.07058823853731155d, 0.16078431904315948d, 1d));
            __ResourceStructValue6.SetValue(global::XF.Material.Forms.Resources.MaterialColorConfiguration.SurfaceProperty, new Color(1d, 1d, 1d, 1d));
            __Instance0.Resources.Add("Material.Color", __ResourceStructValue6);
            __ResourceExtension27.Key = "Material.Color";
            StaticResourceExtension __pexpressionvalue26 = __ResourceExtension27;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider46 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __valueProvider92 = __serviceProvider46;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __valueProvider93 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __ResourceStructValue7,
                        __Instance0,
                    }, XF.Material.Forms.Resources.MaterialConfiguration.ColorConfigurationProperty, (global::Xamarin.Forms.Internals.INameScope)__namescope);
            __valueProvider92.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueProvider93);
            __valueProvider92.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueProvider93);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __namespaceResolver46 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __namespaceResolver46.Add("", "http://xamarin.com/schemas/2014/forms");
            __namespaceResolver46.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __namespaceResolver46.Add("mtrl", "clr-namespace:XF.Material.Forms.Resources;assembly=XF.Material");
            __serviceProvider46.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__namespaceResolver46, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly));
            __valueProvider92.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(196, 13)));
            object __value46 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__pexpressionvalue26).ProvideValue(__serviceProvider46);
            __ResourceStructValue7.ColorConfiguration = (global::XF.Material.Forms.Resources.MaterialColorConfiguration)__value46;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__value46, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 196, 13);
            __Instance0.Resources.Add("Material.Configuration", __ResourceStructValue7);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Instance, new System.Uri(("App.xaml" + ";assembly=" + "ZalmeDex"), System.UriKind.Relative), 2, 2);
        }
    }
}
