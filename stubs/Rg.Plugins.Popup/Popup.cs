// Stand-in for Rg.Plugins.Popup: popup pages sit on the text screen's popup stack (Xamarin.Forms.TextScreen.PushPopup/PopPopup),
// shown over the page on top without touching its navigation; `back` closes the top one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// Only three bindable properties are declared here; the library's PopupPage also has an
    /// Animation property and a BackgroundClicked event, among other members.
    /// </summary>
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty IsAnimationEnabledProperty = BindableProperty.Create(nameof(IsAnimationEnabled), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty HasSystemPaddingProperty = BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool IsAnimationEnabled { get => (bool)GetValue(IsAnimationEnabledProperty); set => SetValue(IsAnimationEnabledProperty, value); }
        public bool HasSystemPadding { get => (bool)GetValue(HasSystemPaddingProperty); set => SetValue(HasSystemPaddingProperty, value); }
        public bool CloseWhenBackgroundIsClicked { get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty); set => SetValue(CloseWhenBackgroundIsClickedProperty, value); }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImplementation();
    }

    class PopupNavigationImplementation : IPopupNavigation
    {
        public IReadOnlyList<PopupPage> PopupStack => TextScreen.Popups.OfType<PopupPage>().ToList();

        /// <summary>
        /// The animate argument is ignored and the page goes up at once, whereas the library
        /// animates the page in when animate is true.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (PopupStack.Contains(page))
                throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
            TextScreen.PushPopup(page);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            var top = PopupStack.LastOrDefault() ?? throw new IndexOutOfRangeException("No Page in PopupStack");
            return RemovePageAsync(top, animate);
        }

        public Task PopAllAsync(bool animate = true)
        {
            var pages = PopupStack;
            if (pages.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            foreach (var page in pages.Reverse())
                TextScreen.PopPopup(page);
            return Task.CompletedTask;
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            if (!PopupStack.Contains(page))
                throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            TextScreen.PopPopup(page);
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    /// <summary>
    /// Only PushPopupAsync is declared here; the library also has PopPopupAsync, PopAllPopupAsync
    /// and RemovePopupPageAsync extensions.
    /// </summary>
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) => PopupNavigation.Instance.PushAsync(page, animate);
    }
}

namespace Rg.Plugins.Popup { class NamespacePlaceholder { } }
namespace Rg.Plugins.Popup.Enums { class NamespacePlaceholder { } }
