// Stand-in for XF.Material.Forms.UI.Dialogs: the Material dialogs are questions on the text screen (`answer TEXT`);
// a loading dialog stays on the screen until dismissed, a snackbar shows its message and does not wait.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace XF.Material.Forms.UI.Dialogs
{
    public interface IMaterialModalPage : IDisposable
    {
        Task DismissAsync();
    }

    /// <summary>
    /// Only the loading, single-choice, multiple-choice and snackbar dialogs are declared; the
    /// library's interface also has alert, confirm and input dialogs, among others.
    /// </summary>
    public interface IMaterialDialog
    {
        Task<IMaterialModalPage> LoadingDialogAsync(string message, MaterialLoadingDialogConfiguration configuration = null);
        Task<int> SelectChoiceAsync(string title, IList<string> choices, int selectedIndex, string confirmingText = "Ok",
            string dismissiveText = "Cancel", MaterialConfirmationDialogConfiguration configuration = null);
        Task<int[]> SelectChoicesAsync(string title, IList<string> choices, IList<int> selectedIndices, string confirmingText = "Ok",
            string dismissiveText = "Cancel", MaterialConfirmationDialogConfiguration configuration = null);
        Task<int[]> SelectChoicesAsync(string title, IList<string> choices, List<int> indices, string confirmingText = "Ok",
            string dismissiveText = "Cancel", MaterialConfirmationDialogConfiguration configuration = null);
        Task<bool> SnackbarAsync(string message, string actionButtonText, int msDuration = MaterialDialog.SnackbarDurationLong,
            MaterialSnackbarConfiguration configuration = null);
    }

    /// <summary>
    /// Every configuration argument is ignored in this stub, so the colors, fonts and other styling
    /// that the library applies from it have no effect.
    /// </summary>
    public class MaterialDialog : IMaterialDialog
    {
        public const int SnackbarDurationLong = 2750;

        public static IMaterialDialog Instance { get; } = new MaterialDialog();

        // As on the phone, the caller goes on from the UI loop once the dialog is up.
        public async Task<IMaterialModalPage> LoadingDialogAsync(string message, MaterialLoadingDialogConfiguration configuration = null)
        {
            var dialog = new LoadingDialog(message);
            await Task.Yield();
            return dialog;
        }

        public async Task<int> SelectChoiceAsync(string title, IList<string> choices, int selectedIndex, string confirmingText = "Ok",
            string dismissiveText = "Cancel", MaterialConfirmationDialogConfiguration configuration = null)
        {
            var message = "Answer a choice (its text or number), or cancel" + (selectedIndex >= 0 && selectedIndex < choices.Count ? "; selected: " + choices[selectedIndex] : "");
            var answer = await TextScreen.AskChoice("choice", title, message, choices.ToArray(), null);
            return answer == null ? -1 : choices.IndexOf(answer);
        }

        public Task<int[]> SelectChoicesAsync(string title, IList<string> choices, IList<int> selectedIndices, string confirmingText = "Ok",
            string dismissiveText = "Cancel", MaterialConfirmationDialogConfiguration configuration = null) =>
            SelectChoices(title, choices, selectedIndices, confirmingText, dismissiveText);

        public Task<int[]> SelectChoicesAsync(string title, IList<string> choices, List<int> indices, string confirmingText = "Ok",
            string dismissiveText = "Cancel", MaterialConfirmationDialogConfiguration configuration = null) =>
            SelectChoices(title, choices, indices, confirmingText, dismissiveText);

        // The answer lists the checked choices (texts or numbers, separated by commas); the confirming text keeps the checked ones.
        async Task<int[]> SelectChoices(string title, IList<string> choices, IList<int> selectedIndices, string confirmingText, string dismissiveText)
        {
            var selected = (selectedIndices ?? new List<int>()).Where(i => i >= 0 && i < choices.Count).Distinct().ToArray();
            var prompt = "Answer the choices to check (texts or numbers, separated by commas), " + confirmingText + " or " + dismissiveText
                + (selected.Length > 0 ? "; checked: " + string.Join(", ", selected.Select(i => choices[i])) : "");
            var message = prompt;
            while (true)
            {
                var answer = await TextScreen.Ask("choices", title, message, choices.ToArray());
                if (answer == null || Same(answer, dismissiveText))
                    return new int[0];
                if (Same(answer, confirmingText))
                    return selected;
                // A single answer naming one choice ends the dialog with just that index, unlike
                // the library's checkbox dialog, where choices are toggled and only the confirming
                // button closes it.
                var whole = IndexOf(choices, answer);
                if (whole >= 0)
                    return new[] { whole };
                var parts = answer.Split(',').Select(a => a.Trim()).Where(a => a.Length > 0).ToList();
                var unknown = parts.FirstOrDefault(a => IndexOf(choices, a) < 0);
                if (unknown == null)
                    return parts.Select(a => IndexOf(choices, a)).Distinct().ToArray();
                message = "'" + unknown + "' is not a choice. " + prompt;
            }
        }

        /// <summary>
        /// The action button is never offered and msDuration is ignored: the result is false at
        /// once, whereas the library keeps the snackbar up for msDuration and gives true only when
        /// the action button is tapped.
        /// </summary>
        public Task<bool> SnackbarAsync(string message, string actionButtonText, int msDuration = SnackbarDurationLong,
            MaterialSnackbarConfiguration configuration = null)
        {
            TextScreen.Notify("Snackbar: " + message);
            return Task.FromResult(false);
        }

        static bool Same(string answer, string text) => text != null && string.Equals(answer.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase);

        static int IndexOf(IList<string> choices, string answer)
        {
            answer = answer.Trim();
            for (var i = 0; i < choices.Count; i++)
                if (string.Equals(choices[i]?.Trim(), answer, StringComparison.OrdinalIgnoreCase))
                    return i;
            return int.TryParse(answer, out var n) && n >= 0 && n < choices.Count ? n : -1;
        }
    }

    // Shown on the text screen ("Loading: message") from its creation until DismissAsync or Dispose.
    class LoadingDialog : IMaterialModalPage
    {
        readonly string message;
        bool dismissed;

        public LoadingDialog(string message)
        {
            this.message = message;
            TextScreen.ShowLoading(message);
        }

        public Task DismissAsync()
        {
            Dispose();
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            if (dismissed) return;
            dismissed = true;
            TextScreen.HideLoading(message);
        }
    }
}
