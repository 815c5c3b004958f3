using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("List.xaml")]
    public partial class List : ContentPage
    {
    }
}
