using System.Linq;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace ZalmeDex.Tests
{
    public class ContractorsTests
    {
        readonly ITestOutputHelper o;
        public ContractorsTests(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Debug()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_Contractors");
            var page = Application.Current.MainPage.Navigation.NavigationStack.Last();
            foreach (var ti in page.ToolbarItems) o.WriteLine(ti.GetType().FullName + " [" + ti.Text + "] " + ti.IconImageSource?.GetType().Name + " " + ti.IconImageSource?.Describe());
            o.WriteLine(TestApp.Do("tap ic_searchbar.png"));
        }
    }
}
