// Stand-in for the phone's screen (text screen): the questions the app asks the user (alerts, action sheets, prompts, pickers), notices, network state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static partial class TextScreen
    {
        public sealed class Question
        {
            internal Question(string kind, string title, string message, string[] choices, bool restrictToChoices, string cancelChoice)
            {
                Kind = kind; Title = title; Message = message; Choices = choices ?? new string[0];
                RestrictToChoices = restrictToChoices; CancelChoice = cancelChoice;
            }
            public string Kind { get; }
            public string Title { get; }
            public string Message { get; }
            public IReadOnlyList<string> Choices { get; }
            public bool RestrictToChoices { get; }
            public string CancelChoice { get; }
            internal readonly TaskCompletionSource<string> Completion = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            public Task<string> Task => Completion.Task;
        }

        static readonly object gate = new object();
        static readonly List<Question> questions = new List<Question>();
        static readonly List<string> notices = new List<string>();
        static readonly List<string> loading = new List<string>();
        static bool networkOn = true;

        static readonly string[] cancelWords = { "cancel", "(cancel)", "null", "none", "back" };

        // The oldest unanswered question, or null.
        public static Question Pending { get { lock (gate) return questions.FirstOrDefault(); } }
        public static IReadOnlyList<Question> Questions { get { lock (gate) return questions.ToList(); } }

        public static event EventHandler QuestionAsked;

        // Asks the user; the answer is the text of `answer TEXT` as typed, or null when cancelled.
        public static Task<string> Ask(string kind, string title, string message, params string[] choices)
            => Enqueue(new Question(kind, title, message, choices, false, null));

        // Asks the user to pick one of choices (by its text or number); resolves to the choice, or cancelChoice (null if none) on cancel.
        public static Task<string> AskChoice(string kind, string title, string message, string[] choices, string cancelChoice)
            => Enqueue(new Question(kind, title, message, choices, true, cancelChoice));

        static Task<string> Enqueue(Question q)
        {
            lock (gate) questions.Add(q);
            QuestionAsked?.Invoke(null, EventArgs.Empty);
            return q.Task;
        }

        // Answers the pending question; false when there is none or the text is not one of its choices.
        public static bool Answer(string text)
        {
            Question q;
            lock (gate) q = questions.FirstOrDefault();
            if (q == null) return false;
            string result;
            var t = text?.Trim();
            bool cancel = t == null || cancelWords.Contains(t.ToLowerInvariant());
            if (q.RestrictToChoices)
            {
                var match = q.Choices.FirstOrDefault(c => string.Equals(c?.Trim(), t, StringComparison.OrdinalIgnoreCase));
                if (match == null && t != null && int.TryParse(t, out var n) && n >= 0 && n < q.Choices.Count) match = q.Choices[n];
                if (match != null) result = match;
                else if (cancel) result = q.CancelChoice;
                else return false;
            }
            else result = cancel ? null : text;
            lock (gate) questions.Remove(q);
            q.Completion.TrySetResult(result);
            return true;
        }

        // Cancels the pending question (the back button on a dialog).
        public static bool Cancel() => Answer(null);

        // A line shown once on the next screen (snackbars, toasts).
        public static void Notify(string message) { lock (gate) notices.Add(message); }
        public static void ShowLoading(string message) { lock (gate) loading.Add(message ?? ""); }
        public static void HideLoading(string message) { lock (gate) loading.Remove(message ?? ""); }
        public static IReadOnlyList<string> LoadingMessages { get { lock (gate) return loading.ToList(); } }

        internal static List<string> TakeNotices()
        {
            lock (gate)
            {
                var l = notices.ToList();
                notices.Clear();
                return l;
            }
        }

        // The device's connection (`network on|off`); Plugin.Connectivity and Xamarin.Essentials follow it.
        public static bool NetworkOn
        {
            get => networkOn;
            set
            {
                if (networkOn == value) return;
                networkOn = value;
                NetworkChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static event EventHandler NetworkChanged;

        static readonly List<Page> popups = new List<Page>();

        // Popup pages (Rg.Plugins.Popup) shown over the page on top; they appear and disappear without touching the page beneath.
        public static IReadOnlyList<Page> Popups { get { lock (gate) return popups.ToList(); } }

        public static void PushPopup(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            lock (gate) popups.Add(page);
            if (page.Parent == null && Application.Current != null) page.Parent = Application.Current;
            page.SendAppearing();
        }

        public static Page PopPopup(Page page = null)
        {
            lock (gate)
            {
                // With no popup shown this returns null, unlike PopAsync in Rg.Plugins.Popup,
                // which throws when its popup stack is empty.
                if (popups.Count == 0) return null;
                page = page ?? popups[popups.Count - 1];
                if (!popups.Remove(page)) return null;
            }
            page.SendDisappearing();
            if (page.Parent == Application.Current) page.Parent = null;
            return page;
        }

        // Forgets questions, notices, popups, reported exceptions and MessagingCenter subscriptions (between tests).
        public static void Reset()
        {
            lock (gate)
            {
                foreach (var q in questions) q.Completion.TrySetResult(null);
                questions.Clear();
                notices.Clear();
                loading.Clear();
                popups.Clear();
                exceptions.Clear();
                messages.Clear();
            }
            MessagingCenter.ClearSubscribers();
        }
    }
}
