using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using RestSharp;
using XF.Material.Forms.UI;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Document = Couchbase.Lite.Document;
using ZalmeDex.Views;
namespace ZalmeDex {
    public partial class TaskExecutionModelPage : global::Xamarin.Forms.ContentPage, global::System.ComponentModel.INotifyPropertyChanged {
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(TaskExecutionModelPage));
            test = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::ZalmeDex.Views.ConnectionView>(this, "test");
            LbltaskId = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "LbltaskId");
            LbltaskDescription = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "LbltaskDescription");
            LbltagNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "LbltagNumber");
            LbltagDescription = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "LbltagDescription");
            LblTaskType = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "LblTaskType");
            LbldueDate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "LbldueDate");
            btnOpenPSI = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XF.Material.Forms.UI.MaterialButton>(this, "btnOpenPSI");
            btnProcedure = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XF.Material.Forms.UI.MaterialButton>(this, "btnProcedure");
            FramelinksToProcedure = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "FramelinksToProcedure");
            itemsListOfLinktoProcedure = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CollectionView>(this, "itemsListOfLinktoProcedure");
            btnExecuteSteps = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XF.Material.Forms.UI.MaterialButton>(this, "btnExecuteSteps");
            Lbl_Attachments = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_Attachments");
            camera = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "camera");
            GallaryImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "GallaryImage");
            empty_placeholder = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "empty_placeholder");
            listItems = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DLToolkit.Forms.Controls.FlowListView>(this, "listItems");
            LblcreatedBy = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "LblcreatedBy");
            LbldateCreated = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "LbldateCreated");
            Competiondate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Competiondate");
            date_picker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::ZalmeDex.NullableDatePicker>(this, "date_picker");
            txtDate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.DatePicker>(this, "txtDate");
            btnSave = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btnSave");
            btnComplete = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btnComplete");
        }
    }
}
namespace ZalmeDex {
    using System.ComponentModel;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Couchbase.Lite.Query;
    using DLToolkit.Forms.Controls;
    using FFImageLoading.Forms;
    using System.IO;
    using Xamarin.Forms.Internals;
    using System.Linq;
    using Plugin.Media;
    using Plugin.Permissions;
    using Plugin.Permissions.Abstractions;
    using Xamarin.Essentials;
    using System.Net.Mail;
    using System.Threading.Tasks;
    using XF.Material.Forms.UI.Dialogs;
    using XF.Material.Forms.UI;
    using System.Reflection;
    using System.Net.Http;
    using Couchbase.Lite;
    using Newtonsoft.Json;
    using System.Text;
    using RestSharp;
    using Plugin.Connectivity;
    
    public partial class TaskExecutionModelPage : global::Xamarin.Forms.ContentPage
    {
        private async Task listmi_DataFilled(string id, string link)
        {
            IQuery query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID)).From(DataSource.Database(CouchbaseReplicator.database)).Where(Expression.Property("documentType").EqualTo(Expression.String("GenericProcedure")));
            
            List<Definitions> definitionList = new List<Definitions>();
            List<Responsibilities> responsibilityList = new List<Responsibilities>();
            try
            {
                foreach (var result in query.Execute().AllResults())
                {
                    string documentType = result[CouchbaseReplicator.dbName].Dictionary.GetString("documentType");
                    string companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                    string facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                    string proceduretype = result[CouchbaseReplicator.dbName].Dictionary.GetString("procType");
                    string refID = result[CouchbaseReplicator.dbName].Dictionary.GetString("ref_Id");
                    string scope = result[CouchbaseReplicator.dbName].Dictionary.GetString("scope");
                    string genTitle = result[CouchbaseReplicator.dbName].Dictionary.GetString("gen_Title");
                    string approvedBy = result[CouchbaseReplicator.dbName].Dictionary.GetString("approvedby");
                    string approvedDate = result[CouchbaseReplicator.dbName].Dictionary.GetString("approvedDate");
                    string approveComments = result[CouchbaseReplicator.dbName].Dictionary.GetString("approveComments");
                    string processAndSteps = result[CouchbaseReplicator.dbName].Dictionary.GetString("processAndSteps");
                    string genMOC = result[CouchbaseReplicator.dbName].Dictionary.GetString("gen_MOC");
                    string reviewedDate = result[CouchbaseReplicator.dbName].Dictionary.GetString("reviewedDate");
                    string Reviewer = result[CouchbaseReplicator.dbName].Dictionary.GetString("reviewer");
                    string reviewComments = result[CouchbaseReplicator.dbName].Dictionary.GetString("reviewComments");
                    string description = result[CouchbaseReplicator.dbName].Dictionary.GetString("description");

                    string id2 = result[1].ToString();
                    string revisedDate = result[CouchbaseReplicator.dbName].Dictionary.GetString("reviseddate");
                    string revisedBy = result[CouchbaseReplicator.dbName].Dictionary.GetString("revisedby");
                    string revTitle = result[CouchbaseReplicator.dbName].Dictionary.GetString("revTitle");
                    string versionLog = result[CouchbaseReplicator.dbName].Dictionary.GetString("versionLog");

                    if (id2 == id)
                    {
                        ArrayObject mobilefiles = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                        await Navigation.PushAsync(new MIProcedures_data(id, link));
                        break;
                    }
                    else
                    {
                        continue;
                    }
                    
                }
            }
            catch(Exception ex)
            {
            }
            finally
            {

                AppData.Username_list = new List<string>();
                MainPage mp = new MainPage();
                mp.getUsersData();

            }

        }
#if false // left out: TaskExecutionModelPage.Refresh.cs holds the built OnAppearing
        protected async override void OnAppearing()
        {
            try
            {
                LoginInfoDataAccess client = new LoginInfoDataAccess();
                if (CrossConnectivity.Current.IsConnected)
                {
                    var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                    try
                    {
                        test.IsVisible = false;

                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            LoginInfo info = client.GetLoginInfo();
                            if (info != null)
                            {
                                AppData.sgurl = info.sgurl;
                                CouchbaseReplicator.startCBReplicator(info.username, info.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            LoginInfo info = client.GetLoginInfo();
                            if (info != null)
                            {
                                AppData.sgurl = info.sgurl;
                                CouchbaseReplicator.startCBReplicator(info.username, info.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            LoginInfo info = client.GetLoginInfo();
                            if (info != null)
                            {
                                AppData.sgurl = info.sgurl;
                                CouchbaseReplicator.startCBReplicator(info.username, info.password);
                            }
                        }
                    }
                    catch(Exception ex)
                    {

                    }
                    finally
                    {
                        await loading.DismissAsync();
                    }
                    
                    
                }
                else
                {
                    test.IsVisible = true;
                }
                client = null;
            }
            catch(Exception ex)
            {
            }
        }
#endif

    }
}
namespace ZalmeDex {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class TaskExecutionModelPage : global::Xamarin.Forms.ContentPage, global::System.ComponentModel.INotifyPropertyChanged {
        
        private sealed class _LoadDataTemplate {
            
            internal object[] parentValues;
            
            internal TaskExecutionModelPage root;
            
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Xaml.StaticResourceExtension __val = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.Xaml.BindingExtension __val1 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Xaml.StaticResourceExtension __val2 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.Xaml.StaticResourceExtension __val3 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.Xaml.BindingExtension __val4 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.TapGestureRecognizer __val5 = new global::Xamarin.Forms.TapGestureRecognizer();
                global::Xamarin.Forms.PancakeView.PancakeView __Templatee_121 = new global::Xamarin.Forms.PancakeView.PancakeView();
                global::Xamarin.Forms.Internals.NameScope __scopeStack = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(__Templatee_121, __scopeStack);
                global::XF.Material.Forms.UI.MaterialChip __Title_122 = new global::XF.Material.Forms.UI.MaterialChip();
                global::Xamarin.Forms.Grid __Templatee_123 = new global::Xamarin.Forms.Grid();
                __Templatee_121.HasShadow = true;
                __Templatee_121.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
                __Templatee_121.VerticalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand;
                __Templatee_121.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __val.Key = "ProfileGrayColor";
                global::Xamarin.Forms.Xaml.StaticResourceExtension __ext = __val;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp_add = __esp;
                global::System.Type __esp_add_type = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int __esp_length;
                object[] __pvalues = new object[(__esp_length = parentValues.Length) + 3];
                global::System.Array.Copy(parentValues, 0, __pvalues, 3, __esp_length);
                __pvalues[0] = __Title_122;
                __pvalues[1] = __Templatee_123;
                __pvalues[2] = __Templatee_121;
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __esp_add_value = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(__pvalues, global::XF.Material.Forms.UI.MaterialChip.BackgroundColorProperty, __scopeStack);
                object __esp_add_value2 = __esp_add_value;
                __esp_add.Add(__esp_add_type, __esp_add_value);
                __esp.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __esp_add_value2);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp2 = __esp;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp2_add = __esp2;
                global::System.Type __esp2_add_type = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __esp2_add_value = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                __esp2_add_value.Add("", "http://xamarin.com/schemas/2014/forms");
                __esp2_add_value.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                __esp2_add_value.Add("controls", "clr-namespace:ZalmeDex");
                __esp2_add_value.Add("flv", "clr-namespace:DLToolkit.Forms.Controls;assembly=DLToolkit.Forms.Controls.FlowListView");
                __esp2_add_value.Add("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                __esp2_add_value.Add("local1", "clr-namespace:ZalmeDex.Views");
                __esp2_add_value.Add("material", "clr-namespace:XF.Material.Forms.UI;assembly=XF.Material");
                __esp2_add_value.Add("pv", "clr-namespace:Xamarin.Forms.PancakeView;assembly=Xamarin.Forms.PancakeView");
                __esp2_add.Add(__esp2_add_type, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__esp2_add_value, typeof(global::ZalmeDex.TaskExecutionModelPage._LoadDataTemplate).GetTypeInfo().Assembly));
                __esp2.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(128, 80)));
                object __val6 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__ext).ProvideValue(__esp2);
                __Title_122.BackgroundColor = ((global::Xamarin.Forms.Color)(__val6));
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__val6, new global::System.Uri("TaskExecutionModelPage.xaml" + ";assembly=" + "ZalmeDex", global::System.UriKind.RelativeOrAbsolute), 128, 80);
                __Title_122.Margin = new global::Xamarin.Forms.Thickness(5D);
                __val1.Path = "value";
                global::Xamarin.Forms.BindingBase __val7 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__val1).ProvideValue(null);
                __Title_122.SetBinding(global::XF.Material.Forms.UI.MaterialChip.TextProperty, __val7);
                __val2.Key = "WhiteColor";
                global::Xamarin.Forms.Xaml.StaticResourceExtension __ext2 = __val2;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp3 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp3_add = __esp3;
                global::System.Type __esp3_add_type = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int __esp3_length;
                object[] __pvalues2 = new object[(__esp3_length = parentValues.Length) + 3];
                global::System.Array.Copy(parentValues, 0, __pvalues2, 3, __esp3_length);
                __pvalues2[0] = __Title_122;
                __pvalues2[1] = __Templatee_123;
                __pvalues2[2] = __Templatee_121;
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __esp3_add_value = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(__pvalues2, global::XF.Material.Forms.UI.MaterialChip.TextColorProperty, __scopeStack);
                object __esp3_add_value2 = __esp3_add_value;
                __esp3_add.Add(__esp3_add_type, __esp3_add_value);
                __esp3.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __esp3_add_value2);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp4 = __esp3;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp4_add = __esp4;
                global::System.Type __esp4_add_type = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __esp4_add_value = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                __esp4_add_value.Add("", "http://xamarin.com/schemas/2014/forms");
                __esp4_add_value.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                __esp4_add_value.Add("controls", "clr-namespace:ZalmeDex");
                __esp4_add_value.Add("flv", "clr-namespace:DLToolkit.Forms.Controls;assembly=DLToolkit.Forms.Controls.FlowListView");
                __esp4_add_value.Add("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                __esp4_add_value.Add("local1", "clr-namespace:ZalmeDex.Views");
                __esp4_add_value.Add("material", "clr-namespace:XF.Material.Forms.UI;assembly=XF.Material");
                __esp4_add_value.Add("pv", "clr-namespace:Xamarin.Forms.PancakeView;assembly=Xamarin.Forms.PancakeView");
                __esp4_add.Add(__esp4_add_type, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__esp4_add_value, typeof(global::ZalmeDex.TaskExecutionModelPage._LoadDataTemplate).GetTypeInfo().Assembly));
                __esp4.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(128, 167)));
                object __val8 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__ext2).ProvideValue(__esp4);
                __Title_122.TextColor = ((global::Xamarin.Forms.Color)(__val8));
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__val8, new global::System.Uri("TaskExecutionModelPage.xaml" + ";assembly=" + "ZalmeDex", global::System.UriKind.RelativeOrAbsolute), 128, 167);
                __Title_122.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand;
                __Title_122.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                __val3.Key = "SemiBoldFont";
                global::Xamarin.Forms.Xaml.StaticResourceExtension __ext3 = __val3;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp5 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp5_add = __esp5;
                global::System.Type __esp5_add_type = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int __esp5_length;
                object[] __pvalues3 = new object[(__esp5_length = parentValues.Length) + 3];
                global::System.Array.Copy(parentValues, 0, __pvalues3, 3, __esp5_length);
                __pvalues3[0] = __Title_122;
                __pvalues3[1] = __Templatee_123;
                __pvalues3[2] = __Templatee_121;
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __esp5_add_value = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(__pvalues3, global::XF.Material.Forms.UI.MaterialChip.FontFamilyProperty, __scopeStack);
                object __esp5_add_value2 = __esp5_add_value;
                __esp5_add.Add(__esp5_add_type, __esp5_add_value);
                __esp5.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __esp5_add_value2);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp6 = __esp5;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __esp6_add = __esp6;
                global::System.Type __esp6_add_type = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __esp6_add_value = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                __esp6_add_value.Add("", "http://xamarin.com/schemas/2014/forms");
                __esp6_add_value.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                __esp6_add_value.Add("controls", "clr-namespace:ZalmeDex");
                __esp6_add_value.Add("flv", "clr-namespace:DLToolkit.Forms.Controls;assembly=DLToolkit.Forms.Controls.FlowListView");
                __esp6_add_value.Add("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                __esp6_add_value.Add("local1", "clr-namespace:ZalmeDex.Views");
                __esp6_add_value.Add("material", "clr-namespace:XF.Material.Forms.UI;assembly=XF.Material");
                __esp6_add_value.Add("pv", "clr-namespace:Xamarin.Forms.PancakeView;assembly=Xamarin.Forms.PancakeView");
                __esp6_add.Add(__esp6_add_type, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__esp6_add_value, typeof(global::ZalmeDex.TaskExecutionModelPage._LoadDataTemplate).GetTypeInfo().Assembly));
                __esp6.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(128, 276)));
                object __val9 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__ext3).ProvideValue(__esp6);
                __Title_122.FontFamily = ((string)(__val9));
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__val9, new global::System.Uri("TaskExecutionModelPage.xaml" + ";assembly=" + "ZalmeDex", global::System.UriKind.RelativeOrAbsolute), 128, 276);
                __val5.Tapped += this.root.LinktoProcedureTapGestureRecognizer_Tapped;
                __val4.Path = ".";
                global::Xamarin.Forms.BindingBase __val10 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__val4).ProvideValue(null);
                __val5.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, __val10);
                __val5.NumberOfTapsRequired = 1;
                __Title_122.GestureRecognizers.Add(__val5);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__val5, new global::System.Uri("TaskExecutionModelPage.xaml" + ";assembly=" + "ZalmeDex", global::System.UriKind.RelativeOrAbsolute), 130, 66);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(__Templatee_123.Children)).Add(__Title_122);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Title_122, new global::System.Uri("TaskExecutionModelPage.xaml" + ";assembly=" + "ZalmeDex", global::System.UriKind.RelativeOrAbsolute), 128, 58);
                __Templatee_121.Content = __Templatee_123;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__Templatee_123, new global::System.Uri("TaskExecutionModelPage.xaml" + ";assembly=" + "ZalmeDex", global::System.UriKind.RelativeOrAbsolute), 127, 54);
                return __Templatee_121;
            }
        }
    }
}
namespace ZalmeDex {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class TaskExecutionModelPage : global::Xamarin.Forms.ContentPage, global::System.ComponentModel.INotifyPropertyChanged {
        
        private sealed partial class _LoadDataTemplate10 {
            
            internal object[] parentValues;
            
            internal TaskExecutionModelPage root;
        }
    }
}
