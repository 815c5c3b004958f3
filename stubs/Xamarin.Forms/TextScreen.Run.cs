// Stand-in for the phone's screen and touch (text screen): prints the page on top and runs commands, one a line, on a single-threaded message loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Xamarin.Forms
{
    // A control of another stand-in that prints itself or handles `tap`/`pick` in its own way.
    public interface ITextScreenControl
    {
        string ScreenText { get; }
        bool Tap();
        bool Pick(string value);
    }

    public static partial class TextScreen
    {
        // The UI thread's loop: runs posted work one item at a time and counts the async void methods in flight.
        public sealed class ScreenContext : SynchronizationContext
        {
            readonly object sync = new object();
            readonly Queue<(SendOrPostCallback cb, object state)> queue = new Queue<(SendOrPostCallback, object)>();
            int operations;

            /// <summary>
            /// The callback is queued and runs only while some thread is inside Settle. The base
            /// SynchronizationContext instead hands Post callbacks to the thread pool.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                lock (sync)
                {
                    queue.Enqueue((d, state));
                    Monitor.PulseAll(sync);
                }
            }

            /// <summary>
            /// The base class runs Send callbacks at once on the calling thread. Here a call from
            /// another thread is posted to this loop and blocks until Settle runs it, and any
            /// exception from the callback is rethrown on the caller. Only a call made while this
            /// context is already current runs inline.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                if (Current == this) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    Post(s => { try { d(s); } catch (Exception e) { error = e; } finally { done.Set(); } }, state);
                    done.Wait();
                    if (error != null) throw error;
                }
            }

            /// <summary>
            /// In the base class OperationStarted and OperationCompleted do nothing. Here they keep
            /// the count of async void methods in flight that Settle waits for, and each completion
            /// also wakes a Settle that is blocked in Monitor.Wait.
            /// </summary>
            public override void OperationStarted() => Interlocked.Increment(ref operations);

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref operations);
                lock (sync) Monitor.PulseAll(sync);
            }

            /// <summary>
            /// The same instance is returned, whereas the base class's CreateCopy returns a new
            /// SynchronizationContext. As a result, every copy still posts to this one queue and
            /// shares its operation count.
            /// </summary>
            public override SynchronizationContext CreateCopy() => this;

            // Runs posted work until none is queued, no async void method is in flight (or the app waits for an answer) and nothing
            // more arrives within grace; gives up after cap. Returns true when settled.
            public bool Settle(TimeSpan cap, TimeSpan grace, TimeSpan atLeast = default(TimeSpan))
            {
                var previous = Current;
                SetSynchronizationContext(this);
                try
                {
                    var start = DateTime.UtcNow;
                    var deadline = start + cap;
                    DateTime? idleSince = null;
                    while (true)
                    {
                        (SendOrPostCallback cb, object state) item;
                        lock (sync)
                        {
                            if (queue.Count == 0)
                            {
                                var now = DateTime.UtcNow;
                                if (now >= deadline) return false;
                                if ((Volatile.Read(ref operations) <= 0 || Pending != null) && now - start >= atLeast)
                                {
                                    if (idleSince == null) idleSince = now;
                                    if (now - idleSince.Value >= grace) return true;
                                }
                                else idleSince = null;
                                Monitor.Wait(sync, 20);
                                continue;
                            }
                            item = queue.Dequeue();
                        }
                        idleSince = null;
                        try { item.cb(item.state); }
                        catch (Exception e) { ReportException(e); }
                    }
                }
                finally { SetSynchronizationContext(previous); }
            }
        }

        static ScreenContext context;
        static readonly List<Exception> exceptions = new List<Exception>();
        static readonly List<string> messages = new List<string>();

        public static TimeSpan SettleCap { get; set; } = TimeSpan.FromSeconds(15);
        public static TimeSpan SettleGrace { get; set; } = TimeSpan.FromMilliseconds(150);
        public static int MaxRowsShown { get; set; } = 100;

        // Exceptions that escaped the app's handlers (the phone would have crashed).
        public static IReadOnlyList<Exception> Exceptions { get { lock (gate) return exceptions.ToList(); } }

        static void ReportException(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            lock (gate)
            {
                exceptions.Add(e);
                notices.Add("! unhandled " + e.GetType().Name + ": " + e.Message);
            }
        }

        // Makes the calling thread the UI thread: installs the screen's SynchronizationContext (also Device's main-thread context).
        public static ScreenContext Install()
        {
            if (context == null) context = new ScreenContext();
            SynchronizationContext.SetSynchronizationContext(context);
            Device.MainThreadContext = context;
            return context;
        }

        // Runs action on the UI loop and waits until the work it started has settled.
        public static void Invoke(Action action)
        {
            var ctx = context ?? Install();
            ctx.Post(_ => action(), null);
            ctx.Settle(SettleCap, SettleGrace);
        }

        // Pumps the UI loop until it settles (at least `minimum`).
        public static void Settle(TimeSpan minimum = default(TimeSpan)) => (context ?? Install()).Settle(SettleCap + minimum, SettleGrace, minimum);

        // Starts the app as the phone does: OnStart, then its main page appears.
        public static void Start(Application app)
        {
            Install();
            if (Application.Current != app) Application.Current = app;
            Invoke(app.Start);
        }

        public static void Run(Func<Application> createApp, TextReader input, TextWriter output)
        {
            Install();
            Application app = null;
            Invoke(() => app = createApp());
            if (app == null)
            {
                foreach (var e in Exceptions) output.WriteLine("The app did not start: " + e);
                return;
            }
            Run(app, input, output);
        }

        public static void Run(Application app, TextReader input, TextWriter output)
        {
            Start(app);
            output.Write(Render());
            output.Flush();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var cmd = line.Trim();
                if (cmd.Length == 0) continue;
                if (cmd == "quit" || cmd == "exit") break;
                output.WriteLine("> " + cmd);
                output.Write(Execute(cmd));
                output.Flush();
            }
        }

        // Runs one command line and returns the screen after the work it started has settled (starting Application.Current first if needed).
        public static string Execute(string commandLine)
        {
            var ctx = context ?? Install();
            var app = Application.Current;
            if (app != null && !app.IsStarted) Invoke(app.Start);
            var line = (commandLine ?? "").Trim();
            if (line == "show") { ctx.Settle(SettleCap, SettleGrace); return Render(); }
            if (line == "wait" || line.StartsWith("wait "))
            {
                if (!double.TryParse(line.Substring(4).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var secs)) secs = 1;
                var span = TimeSpan.FromSeconds(Math.Max(0, secs));
                ctx.Settle(SettleCap + span, SettleGrace, span);
                return Render();
            }
            ctx.Post(_ =>
            {
                try { NameFields(); Perform(line, ctx); }
                catch (Exception e) { ReportException(e); }
            }, null);
            if (!ctx.Settle(SettleCap, SettleGrace)) Message("(still working after " + SettleCap.TotalSeconds + " s)");
            return Render();
        }

        static void Message(string m) { lock (gate) messages.Add(m); }

        // A screen built in code has no x:Names: its page's control fields name them, as XamlG's fields do.
        static void NameFields()
        {
            var top = TopPage();
            if (top == null) return;
            foreach (var page in Path(top))
                for (var t = page.GetType(); t != null && t.Assembly != typeof(Page).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(page) is Element e && string.IsNullOrEmpty(e.StyleId) && !(e is Page)) e.StyleId = f.Name;
        }

        static List<string> Args(string rest)
        {
            var l = new List<string>();
            rest = rest.Trim();
            if (rest.Length == 0) return l;
            if (rest[0] == '"')
            {
                int e = rest.IndexOf('"', 1);
                if (e > 0) { l.Add(rest.Substring(1, e - 1)); l.Add(rest.Substring(e + 1).Trim()); return l; }
            }
            int sp = rest.IndexOf(' ');
            if (sp < 0) { l.Add(rest); l.Add(""); }
            else { l.Add(rest.Substring(0, sp)); l.Add(rest.Substring(sp + 1).Trim()); }
            return l;
        }

        static void Perform(string line, ScreenContext ctx)
        {
            int sp = line.IndexOf(' ');
            var verb = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant();
            var rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            var app = Application.Current;
            switch (verb)
            {
                case "tap":
                    {
                        var t = Find(rest, null);
                        if (t == null) { Message("! nothing to tap called '" + rest + "'"); return; }
                        if (!Tap(t)) Message("! '" + rest + "' does not react to a tap");
                        return;
                    }
                case "enter":
                    {
                        var a = Args(rest);
                        if (a.Count == 0) { Message("! enter NAME TEXT"); return; }
                        var t = Find(a[0], o => o is InputView || o is EntryCell || (o is BindableObject b && FindStringProperty(b, "Text") != null && !(o is Label) && !(o is Button)));
                        if (t == null) { Message("! no entry called '" + a[0] + "'"); return; }
                        Enter(t.Obj, a[1]);
                        return;
                    }
                case "pick":
                    {
                        var a = Args(rest);
                        if (a.Count == 0) { Message("! pick NAME VALUE"); return; }
                        var t = Find(a[0], o => o is Picker || o is DatePicker || o is TimePicker || o is Switch || o is CheckBox || o is Slider || o is Stepper || o is ITextScreenControl || o is Layout || o is SwitchCell || HasBoolProperty(o));
                        if (t == null) { Message("! nothing to pick called '" + a[0] + "'"); return; }
                        Pick(t.Obj, a[1]);
                        return;
                    }
                case "item":
                    {
                        var parts = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                        string name = null; int n; string inner = null;
                        if (parts.Length >= 1 && int.TryParse(parts[0], out n)) inner = parts.Length > 1 ? string.Join(" ", parts.Skip(1)) : null;
                        else if (parts.Length >= 2 && int.TryParse(parts[1], out n)) { name = parts[0]; inner = parts.Length > 2 ? parts[2] : null; }
                        else { Message("! item NAME N [TEXT]"); return; }
                        Item(name, n, inner);
                        return;
                    }
                case "answer":
                    if (Pending == null) { Message("! no question to answer"); return; }
                    if (!Answer(rest)) Message("! '" + rest + "' is not one of the choices");
                    return;
                case "back":
                    Back(app);
                    return;
                case "network":
                    if (rest == "on") NetworkOn = true;
                    else if (rest == "off") NetworkOn = false;
                    else Message("! network on|off");
                    return;
                case "refresh":
                    {
                        var t = string.IsNullOrEmpty(rest) ? Targets().FirstOrDefault(x => x.Obj is ListView || x.Obj is RefreshView) : Find(rest, o => o is ListView || o is RefreshView);
                        if (t?.Obj is ListView lv) { if (!lv.IsPullToRefreshEnabled) Message("! pull to refresh is off on that list"); lv.SendRefreshing(); }
                        else if (t?.Obj is RefreshView rv) rv.Refresh();
                        else Message("! nothing to refresh");
                        return;
                    }
                case "page":
                    {
                        var mp = Path(TopPage()).OfType<Page>().LastOrDefault(p => IsMultiPage(p));
                        if (mp == null) { Message("! this screen has no pages to switch"); return; }
                        var kids = ((IEnumerable)mp.GetType().GetProperty("Children").GetValue(mp)).Cast<Page>().ToList();
                        var target = int.TryParse(rest, out int pi) && pi >= 0 && pi < kids.Count ? kids[pi] : kids.FirstOrDefault(k => string.Equals(k.Title, rest, StringComparison.OrdinalIgnoreCase));
                        if (target == null) { Message("! no page '" + rest + "'"); return; }
                        mp.GetType().GetProperty("CurrentPage").SetValue(mp, target);
                        return;
                    }
                case "sleep": app?.Sleep(); return;
                case "resume": app?.Resume(); return;
                case "help":
                    Message("commands: show | tap NAME|TEXT | enter NAME TEXT | pick NAME VALUE | item [NAME] N [TEXT] | answer TEXT | back | network on|off | refresh [NAME] | page N|TITLE | wait SECONDS | sleep | resume | quit; NAME#N: the control N (from 0) of those called NAME");
                    return;
                default:
                    Message("! unknown command '" + verb + "' (help lists them)");
                    return;
            }
        }

        // ---- the screen ----

        static Page TopPage()
        {
            var p = Popups.LastOrDefault();
            return p ?? Application.Current?.TopPage;
        }

        static bool IsMultiPage(Page p)
        {
            for (var t = p.GetType(); t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(MultiPage<>)) return true;
            return false;
        }

        // The pages from the top page down to the page shown (through NavigationPages, tabs, carousels, flyouts).
        static List<Page> Path(Page top)
        {
            var l = new List<Page>();
            for (var p = top; p != null;)
            {
                l.Add(p);
                if (p is NavigationPage np) p = np.CurrentPage;
                else if (p is FlyoutPage fp) p = fp.Detail;
                else if (IsMultiPage(p)) p = (Page)p.GetType().GetProperty("CurrentPage").GetValue(p);
                else p = null;
            }
            return l;
        }

        public static string Render()
        {
            var sb = new StringBuilder();
            List<string> msgs;
            lock (gate) { msgs = messages.ToList(); messages.Clear(); }
            foreach (var m in msgs) sb.AppendLine(m);
            var top = TopPage();
            if (top == null)
            {
                sb.AppendLine("(no page)");
                AppendQuestion(sb);
                return sb.ToString();
            }
            NameFields();
            var path = Path(top);
            var leaf = path[path.Count - 1];
            var nav = path.OfType<NavigationPage>().LastOrDefault();
            var titleView = path.Select(p => NavigationPage.GetTitleView(p)).LastOrDefault(v => v != null);
            var title = titleView != null && titleView.IsVisible ? Flatten(titleView) : null;
            if (string.IsNullOrWhiteSpace(title)) title = path.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t)) ?? leaf.GetType().Name;
            bool back = nav != null && nav.StackDepth > 1 && NavigationPage.GetHasBackButton(leaf);
            sb.Append("=== ").Append(back ? "< " : "").Append(title).Append(" ===");
            if (Popups.Contains(top)) sb.Append(" (popup)");
            else if (Application.Current?.ModalPages.Contains(top) == true) sb.Append(" (modal)");
            if (path.Any(p => p.IsBusy)) sb.Append(" (busy)");
            sb.AppendLine();
            foreach (var mp in path.Where(IsMultiPage))
            {
                var kids = ((IEnumerable)mp.GetType().GetProperty("Children").GetValue(mp)).Cast<Page>().ToList();
                var cur = mp.GetType().GetProperty("CurrentPage").GetValue(mp);
                sb.AppendLine("Pages: " + string.Join(" ", kids.Select((k, i) => (k == cur ? "*" : "") + "[" + i + ": " + (k.Title ?? k.GetType().Name) + "]")));
            }
            var items = path.SelectMany(p => p.ToolbarItems).ToList();
            if (items.Count > 0)
            {
                var primary = items.Where(i => i.Order != ToolbarItemOrder.Secondary).OrderBy(i => i.Priority).Select(ToolbarText);
                var secondary = items.Where(i => i.Order == ToolbarItemOrder.Secondary).OrderBy(i => i.Priority).Select(ToolbarText).ToList();
                sb.AppendLine("Toolbar: " + string.Join(" ", primary) + (secondary.Count > 0 ? " | more: " + string.Join(" ", secondary) : ""));
            }
            foreach (var l in LoadingMessages) sb.AppendLine("Loading: " + l);
            var lines = new List<string>();
            try
            {
                if (leaf is ContentPage cp && cp.Content != null) RenderElement(cp.Content, 1, lines);
                else foreach (var c in leaf.LogicalChildren) RenderElement(c, 1, lines);
            }
            catch (Exception e) { ReportException(e); }
            foreach (var l in lines) sb.AppendLine(l);
            foreach (var n in TakeNotices()) sb.AppendLine(n);
            AppendQuestion(sb);
            return sb.ToString();
        }

        static string ToolbarText(ToolbarItem i)
        {
            var t = !string.IsNullOrEmpty(i.Text) ? i.Text : Describe(i.IconImageSource) ?? "?";
            return "[" + t + "]" + (i.IsEnabled ? "" : "(disabled)");
        }

        static void AppendQuestion(StringBuilder sb)
        {
            var q = Pending;
            if (q == null) return;
            sb.AppendLine("--- " + q.Kind + (string.IsNullOrEmpty(q.Title) ? "" : ": " + q.Title) + " ---");
            if (!string.IsNullOrEmpty(q.Message)) sb.AppendLine(q.Message);
            if (q.Choices.Count > 0) sb.AppendLine("choices: " + string.Join(" ", q.Choices.Select(c => "[" + c + "]")));
            sb.AppendLine(q.RestrictToChoices ? "(answer CHOICE)" : "(answer TEXT)");
            var more = Questions.Count - 1;
            if (more > 0) sb.AppendLine("(" + more + " more question" + (more > 1 ? "s" : "") + " waiting)");
        }

        static string Describe(ImageSource s) => s?.Describe();

        static string OneLine(string s) => s == null ? "" : string.Join(" / ", s.Replace("\r\n", "\n").Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0));

        static bool Visible(Element e) => !(e is VisualElement ve) || ve.IsVisible;

        static bool HasTap(Element e) => (e is View v && v.GestureRecognizers.Any(g => g is TapGestureRecognizer)) || (e is GestureElement ge && ge.GestureRecognizers.Any(g => g is TapGestureRecognizer));

        static string Head(Element e)
        {
            var name = string.IsNullOrEmpty(e.StyleId) ? "" : " " + e.StyleId;
            return e.GetType().Name + name;
        }

        static string Flags(Element e)
        {
            var s = "";
            if (e is VisualElement ve && !ve.IsEnabled && (e is Button || e is ImageButton || e is InputView || e is Picker || e is DatePicker || e is TimePicker || e is CheckBox || e is Switch || HasTap(e))) s += " (disabled)";
            if (HasTap(e)) s += " (tap)";
            return s;
        }

        static IEnumerable<Element> OrderedChildren(Element e)
        {
            if (e is Grid g) return g.Children.Select((c, i) => (c, i)).OrderBy(x => Grid.GetRow(x.c)).ThenBy(x => Grid.GetColumn(x.c)).ThenBy(x => x.i).Select(x => (Element)x.c);
            if (e is Expander ex) return ex.IsExpanded ? ex.LogicalChildren : (ex.Header != null ? new Element[] { ex.Header } : new Element[0]);
            return e.LogicalChildren;
        }

        static string PickerText(Picker p)
        {
            var sel = p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : null;
            return (sel != null ? "<" + sel + ">" : "< " + (p.Title ?? "") + " >") + " (" + p.Items.Count + " items)";
        }

        static string DateText(DatePicker d)
        {
            try { return d.Date.ToString(string.IsNullOrEmpty(d.Format) ? "d" : d.Format, CultureInfo.InvariantCulture); }
            catch (FormatException) { return d.Date.ToString("d", CultureInfo.InvariantCulture); }
        }

        static string TimeText(TimePicker t)
        {
            try { return DateTime.Today.Add(t.Time).ToString(string.IsNullOrEmpty(t.Format) ? "t" : t.Format, CultureInfo.InvariantCulture); }
            catch (FormatException) { return t.Time.ToString(); }
        }

        static string InputText(InputView iv)
        {
            var text = iv.Text;
            if (iv is Entry en && en.IsPassword && !string.IsNullOrEmpty(text)) text = new string('*', text.Length);
            var s = "\"" + OneLine(text) + "\"";
            if (string.IsNullOrEmpty(iv.Text) && !string.IsNullOrEmpty(iv.Placeholder)) s += " (" + iv.Placeholder + ")";
            if (iv.IsReadOnly) s += " (read-only)";
            return s;
        }

        static string FindStringProperty(object o, string name)
        {
            var p = o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return p != null && p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0 ? (string)p.GetValue(o) ?? "" : null;
        }

        static bool HasBoolProperty(object o) => o != null && (o.GetType().GetProperty("Checked") ?? o.GetType().GetProperty("IsChecked"))?.PropertyType == typeof(bool);

        static bool? BoolProperty(object o)
        {
            var p = o.GetType().GetProperty("Checked") ?? o.GetType().GetProperty("IsChecked");
            return p != null && p.PropertyType == typeof(bool) ? (bool?)(bool)p.GetValue(o) : null;
        }

        // The one-line text of a leaf control, or null for containers and decorations.
        static string LeafText(Element e)
        {
            switch (e)
            {
                case ITextScreenControl c when c.ScreenText != null: return c.ScreenText;
                case Label l: return OneLine(l.DisplayText);
                case InputView iv: return InputText(iv);
                case Button b: return "[" + (b.Text ?? Describe(b.ImageSource) ?? "") + "]";
                case ImageButton ib: return "[" + (Describe(ib.Source) ?? "") + "]";
                case Picker p: return PickerText(p);
                case DatePicker d: return DateText(d);
                case TimePicker t: return TimeText(t);
                case Switch s: return s.IsToggled ? "on" : "off";
                case CheckBox cb: return cb.IsChecked ? "[x]" : "[ ]";
                case ActivityIndicator ai: return ai.IsRunning ? "(running)" : null;
                case ProgressBar pb: return ((int)Math.Round(pb.Progress * 100)) + "%";
                case Slider sl: return sl.Value.ToString(CultureInfo.InvariantCulture);
                case Stepper st: return st.Value.ToString(CultureInfo.InvariantCulture);
                case Image im: return Describe(im.Source) ?? "";
                case WebView wv: return wv.DisplayText;
                case BoxView _: return null;
                case Layout _: return null;
                case View v when v.LogicalChildren.Count == 0:
                    {
                        var text = FindStringProperty(v, "Text");
                        var b = BoolProperty(v);
                        if (text == null && b == null) return null;
                        return ((b == null ? "" : b.Value ? "[x] " : "[ ] ") + (text ?? "")).TrimEnd();
                    }
            }
            return null;
        }

        static void RenderElement(Element e, int depth, List<string> lines)
        {
            if (!Visible(e)) return;
            var indent = new string(' ', depth * 2);
            if (e is IItemRows rows && e is View)
            {
                RenderRows(e, rows, depth, lines);
                return;
            }
            var leaf = LeafText(e);
            if (leaf != null || e is ActivityIndicator || e is BoxView)
            {
                if (leaf == null && !(HasTap(e) && !string.IsNullOrEmpty(e.StyleId))) return;
                if (e is Label && string.IsNullOrEmpty(leaf) && string.IsNullOrEmpty(e.StyleId) && !HasTap(e)) return;
                if (e is Image && string.IsNullOrEmpty(e.StyleId) && !HasTap(e)) return;
                lines.Add(indent + Head(e) + ": " + leaf + Flags(e));
                return;
            }
            bool show = !string.IsNullOrEmpty(e.StyleId) || HasTap(e) || e is Expander;
            if (show)
            {
                var extra = e is Expander ex ? (ex.IsExpanded ? " [-]" : " [+]") : "";
                if (e is RefreshView rv && rv.IsRefreshing) extra += " (refreshing)";
                lines.Add(indent + Head(e) + ":" + extra + Flags(e));
            }
            foreach (var c in OrderedChildren(e).ToList()) RenderElement(c, show ? depth + 1 : depth, lines);
        }

        // The rows of a list; a template that throws is reported (the phone would have crashed) and shows no rows.
        static IReadOnlyList<ItemRow> SafeRows(IItemRows rows)
        {
            try { return rows.Rows.ToList(); }
            catch (Exception e) { ReportException(e); return new ItemRow[0]; }
        }

        static void RenderRows(Element e, IItemRows rows, int depth, List<string> lines)
        {
            var indent = new string(' ', depth * 2);
            var list = SafeRows(rows);
            int count = list.Count(r => !r.IsHeader);
            var extra = "";
            if (e is ListView lv && lv.IsRefreshing) extra = " (refreshing)";
            lines.Add(indent + Head(e) + ": " + count + " item" + (count == 1 ? "" : "s") + extra + Flags(e));
            View header = (e as ListView)?.HeaderView ?? (e as StructuredItemsView)?.Header as View;
            if (header != null) RenderElement(header, depth + 1, lines);
            if (count == 0 && e is ItemsView iv && iv.EmptyView != null)
            {
                if (iv.EmptyView is View ev) RenderElement(ev, depth + 1, lines);
                else lines.Add(indent + "  (" + iv.EmptyView + ")");
            }
            int n = 0, shown = 0;
            foreach (var r in list)
            {
                if (shown >= MaxRowsShown) { lines.Add(indent + "  … " + (count - n) + " more"); break; }
                if (r.IsHeader) { lines.Add(indent + "  == " + FlattenVisual(r.Visual) + " =="); continue; }
                var text = FlattenVisual(r.Visual);
                lines.Add(indent + "  #" + n + " " + text);
                n++; shown++;
            }
            View footer = (e as ListView)?.FooterView ?? (e as StructuredItemsView)?.Footer as View;
            if (footer != null) RenderElement(footer, depth + 1, lines);
        }

        static string FlattenVisual(BindableObject visual)
        {
            switch (visual)
            {
                case ImageCell ic: return OneLine(ic.Text) + (string.IsNullOrEmpty(ic.Detail) ? "" : " - " + OneLine(ic.Detail));
                case TextCell tc: return OneLine(tc.Text) + (string.IsNullOrEmpty(tc.Detail) ? "" : " - " + OneLine(tc.Detail));
                case SwitchCell sc: return OneLine(sc.Text) + ": " + (sc.On ? "on" : "off");
                case EntryCell ec: return OneLine(ec.Label) + ": \"" + OneLine(ec.Text) + "\"";
                case ViewCell vc: return vc.View == null ? "" : Flatten(vc.View);
                case Element el: return Flatten(el);
            }
            return visual?.ToString() ?? "";
        }

        // The visible texts of a subtree on one line.
        public static string Flatten(Element root)
        {
            var parts = new List<string>();
            void Walk(Element e)
            {
                if (!Visible(e)) return;
                if (e is IItemRows rows && e is View)
                {
                    foreach (var r in SafeRows(rows)) { var t = FlattenVisual(r.Visual); if (t.Length > 0) parts.Add(t); }
                    return;
                }
                var leaf = LeafText(e);
                if (leaf != null)
                {
                    if (e is Image && !HasTap(e)) return;
                    if (HasTap(e)) leaf += " (tap)";
                    if (leaf.Length > 0) parts.Add(string.IsNullOrEmpty(e.StyleId) || e is Label ? leaf : e.StyleId + ": " + leaf);
                    return;
                }
                foreach (var c in OrderedChildren(e).ToList()) Walk(c);
            }
            Walk(root);
            return string.Join(" | ", parts);
        }

        // ---- finding what a command names ----

        sealed class Target
        {
            public object Obj;
            public IItemRows Rows;
            public int RowIndex = -1;
        }

        static IEnumerable<Target> Targets()
        {
            var top = TopPage();
            if (top == null) yield break;
            var path = Path(top);
            foreach (var p in path)
                foreach (var ti in p.ToolbarItems) yield return new Target { Obj = ti };
            foreach (var p in path)
            {
                var tv = NavigationPage.GetTitleView(p);
                if (tv != null) foreach (var t in Walk(tv, null, -1)) yield return t;
            }
            var leaf = path[path.Count - 1];
            var roots = leaf is ContentPage cp ? (cp.Content != null ? new Element[] { cp.Content } : new Element[0]) : leaf.LogicalChildren.ToArray();
            foreach (var r in roots) foreach (var t in Walk(r, null, -1)) yield return t;
        }

        static IEnumerable<Target> Walk(Element e, IItemRows rows, int rowIndex)
        {
            if (!Visible(e)) yield break;
            yield return new Target { Obj = e, Rows = rows, RowIndex = rowIndex };
            if (e is IItemRows ir && e is View)
            {
                var lv = e as ListView;
                if (lv?.HeaderView != null) foreach (var t in Walk(lv.HeaderView, rows, rowIndex)) yield return t;
                int n = 0;
                foreach (var r in SafeRows(ir))
                {
                    if (r.IsHeader) continue;
                    if (r.Visual is Element ve) foreach (var t in Walk(ve, ir, n)) yield return t;
                    n++;
                }
                if (lv?.FooterView != null) foreach (var t in Walk(lv.FooterView, rows, rowIndex)) yield return t;
                yield break;
            }
            foreach (var c in OrderedChildren(e).ToList())
                foreach (var t in Walk(c, rows, rowIndex)) yield return t;
        }

        static string VisibleText(object o)
        {
            switch (o)
            {
                case ToolbarItem ti: return !string.IsNullOrEmpty(ti.Text) ? ti.Text : Describe(ti.IconImageSource);
                case MenuItem mi: return mi.Text;
                case Label l: return l.DisplayText;
                case Button b: return b.Text;
                case ImageButton ib: return Describe(ib.Source);
                case Image im: return Describe(im.Source);
                case TextCell tc: return tc.Text;
                case SwitchCell sc: return sc.Text;
                case EntryCell ec: return ec.Label;
                case InputView iv: return iv.Placeholder;
                case Picker p: return p.Title;
                case ITextScreenControl c: return c.ScreenText;
                case Layout _: return null;
                case BindableObject b: return FindStringProperty(b, "Text");
            }
            return null;
        }

        static bool SameText(string a, string b)
        {
            if (a == null || b == null) return false;
            a = a.Trim(); b = b.Trim();
            if (string.Equals(a, b, StringComparison.OrdinalIgnoreCase)) return true;
            return string.Equals(Path2(a), b, StringComparison.OrdinalIgnoreCase);
        }

        static string Path2(string file) { try { return System.IO.Path.GetFileNameWithoutExtension(file); } catch (ArgumentException) { return file; } }

        static Target Find(string key, Func<object, bool> accept, IEnumerable<Target> within = null)
        {
            if (string.IsNullOrEmpty(key)) return null;
            var all = (within ?? Targets()).ToList();
            if (accept != null) all = all.Where(t => accept(t.Obj)).ToList();
            // NAME#N: the control N (from 0, in screen order) of those called NAME, e.g. the second reading of rows built from one template.
            int hash = key.LastIndexOf('#'), nth = -1;
            var named = hash > 0 && int.TryParse(key.Substring(hash + 1), out nth) ? all.Where(t => t.Obj is Element e && e.StyleId == key.Substring(0, hash)).ToList() : new List<Target>();
            if (named.Count > 0) return named.ElementAtOrDefault(nth);
            return all.FirstOrDefault(t => t.Obj is Element e && e.StyleId == key)
                ?? all.FirstOrDefault(t => t.Obj is Element e && string.Equals(e.StyleId, key, StringComparison.OrdinalIgnoreCase))
                ?? all.FirstOrDefault(t => SameText(VisibleText(t.Obj), key))
                ?? Unique(all.Where(t => (VisibleText(t.Obj) ?? "").IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0))
                ?? all.FirstOrDefault(t => string.Equals(t.Obj.GetType().Name, key, StringComparison.OrdinalIgnoreCase));
        }

        static Target Unique(IEnumerable<Target> ts)
        {
            var l = ts.Take(2).ToList();
            return l.Count == 1 ? l[0] : null;
        }

        // ---- acting ----

        static bool Enabled(object o)
        {
            for (var e = o as Element; e != null; e = e.Parent)
            {
                if (e is VisualElement ve && !ve.IsEnabled) return false;
                if (e is Page) break;
            }
            return true;
        }

        static bool Tap(Target t)
        {
            var o = t.Obj;
            if (!Enabled(o) && !(o is MenuItem)) { Message("! '" + ((o as Element)?.StyleId ?? VisibleText(o)) + "' is disabled"); return true; }
            switch (o)
            {
                case MenuItem mi: mi.Activate(); return true;
                case Button b: b.SendPressed(); b.SendClicked(); b.SendReleased(); return true;
                case ImageButton ib: ib.SendPressed(); ib.SendClicked(); ib.SendReleased(); return true;
                case CheckBox cb: cb.IsChecked = !cb.IsChecked; return true;
                case Switch sw: sw.IsToggled = !sw.IsToggled; return true;
                case Expander ex: ex.Toggle(); return true;
                case ITextScreenControl c when c.Tap(): return true;
                case IItemRows _ when !HasTap((Element)o): Message("! use item NAME N to tap a row"); return true;
            }
            Element prev = null;
            for (var e = o as Element; e != null && !(e is Page); prev = e, e = e.Parent)
            {
                if (HasTap(e))
                {
                    var gestures = (e is View v ? v.GestureRecognizers : ((GestureElement)e).GestureRecognizers).OfType<TapGestureRecognizer>().ToList();
                    foreach (var g in gestures) g.SendTapped(e);
                    return true;
                }
                if (e is Expander ex2 && prev != null && prev == ex2.Header) { ex2.Toggle(); return true; }
                if (t.Rows != null && e is BindableObject bo && SafeRows(t.Rows).Any(r => r.Visual == bo))
                {
                    t.Rows.TapItem(t.RowIndex);
                    return true;
                }
                if (ReferenceEquals(e, t.Rows)) break;
            }
            if (o is InputView iv) { iv.Focus(); return true; }
            if (o is BindableObject bo2 && HasBoolProperty(bo2))
            {
                var p = bo2.GetType().GetProperty("Checked") ?? bo2.GetType().GetProperty("IsChecked");
                bool now = (bool)p.GetValue(bo2);
                p.SetValue(bo2, bo2.GetType().Name.IndexOf("Radio", StringComparison.OrdinalIgnoreCase) >= 0 ? true : !now);
                return true;
            }
            return false;
        }

        static void Enter(object o, string text)
        {
            if (!Enabled(o)) { Message("! that entry is disabled"); return; }
            switch (o)
            {
                case InputView iv:
                    if (iv.IsReadOnly) { Message("! " + (iv.StyleId ?? "that entry") + " is read-only"); return; }
                    iv.Focus();
                    if (iv.MaxLength >= 0 && text.Length > iv.MaxLength) text = text.Substring(0, iv.MaxLength);
                    iv.Text = text;
                    if (iv is Entry en) en.SendCompleted();
                    else if (iv is Editor ed) ed.SendCompleted();
                    else if (iv is SearchBar sb) sb.OnSearchButtonPressed();
                    iv.Unfocus();
                    return;
                case EntryCell ec:
                    ec.Text = text;
                    ec.SendCompleted();
                    return;
                case BindableObject b:
                    b.GetType().GetProperty("Text").SetValue(b, text);
                    return;
            }
        }

        static readonly string[] dateFormats = { "yyyy-MM-dd", "MM/dd/yyyy", "M/d/yyyy", "dd.MM.yyyy", "yyyy/MM/dd", "dd-MM-yyyy" };

        static void Pick(object o, string value)
        {
            if (!Enabled(o)) { Message("! that control is disabled"); return; }
            var v = value.Trim();
            switch (o)
            {
                case ITextScreenControl c when c.Pick(v): return;
                case Picker p:
                    {
                        int i = p.Items.ToList().FindIndex(x => string.Equals(x?.Trim(), v, StringComparison.OrdinalIgnoreCase));
                        if (i < 0 && int.TryParse(v, out int n) && n >= 0 && n < p.Items.Count && !p.Items.Any(x => x == v)) i = n;
                        if (i < 0)
                        {
                            var matches = p.Items.Select((x, k) => (x, k)).Where(x => (x.x ?? "").IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                            if (matches.Count == 1) i = matches[0].k;
                        }
                        if (i < 0) { Message("! '" + v + "' is not an item of " + (p.StyleId ?? "the picker") + ": " + string.Join(", ", p.Items)); return; }
                        p.Focus();
                        p.SelectedIndex = i;
                        p.Unfocus();
                        return;
                    }
                case DatePicker d:
                    {
                        var formats = new[] { d.Format }.Where(f => !string.IsNullOrEmpty(f) && f.Length > 1).Concat(dateFormats).ToArray();
                        if (DateTime.TryParseExact(v, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) || DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        {
                            d.Focus();
                            d.Date = date;
                            d.Unfocus();
                        }
                        else Message("! '" + v + "' is not a date (yyyy-MM-dd)");
                        return;
                    }
                case TimePicker t:
                    {
                        if (TimeSpan.TryParse(v, CultureInfo.InvariantCulture, out var ts) || (DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dt) && (ts = dt.TimeOfDay) >= TimeSpan.Zero))
                        {
                            t.Focus();
                            t.Time = ts;
                            t.Unfocus();
                        }
                        else Message("! '" + v + "' is not a time (HH:mm)");
                        return;
                    }
                case Switch s: if (TryBool(v, out var sb)) s.IsToggled = sb; else Message("! on|off"); return;
                case CheckBox cb: if (TryBool(v, out var cbb)) cb.IsChecked = cbb; else Message("! on|off"); return;
                case SwitchCell sc: if (TryBool(v, out var scb)) sc.On = scb; else Message("! on|off"); return;
                case Slider sl: if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var sv)) sl.Value = sv; else Message("! not a number"); return;
                case Stepper st: if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var stv)) st.Value = stv; else Message("! not a number"); return;
                case Layout layout:
                    {
                        var option = layout.LogicalChildren.FirstOrDefault(c => HasBoolProperty(c) && SameText(FindStringProperty(c, "Text"), v));
                        if (option == null && int.TryParse(v, out int k)) option = layout.LogicalChildren.Where(HasBoolProperty).ElementAtOrDefault(k);
                        if (option == null) { Message("! no option '" + v + "'"); return; }
                        (option.GetType().GetProperty("Checked") ?? option.GetType().GetProperty("IsChecked")).SetValue(option, true);
                        return;
                    }
                case BindableObject b when HasBoolProperty(b):
                    if (TryBool(v, out var bb)) (b.GetType().GetProperty("Checked") ?? b.GetType().GetProperty("IsChecked")).SetValue(b, bb);
                    else Message("! on|off");
                    return;
            }
            Message("! cannot pick on that control");
        }

        static bool TryBool(string v, out bool b)
        {
            switch (v.ToLowerInvariant())
            {
                case "on": case "true": case "yes": case "1": case "x": case "checked": b = true; return true;
                case "off": case "false": case "no": case "0": case "": case "unchecked": b = false; return true;
            }
            b = false;
            return false;
        }

        static void Item(string name, int n, string inner)
        {
            var all = Targets().ToList();
            Target list;
            if (name == null) list = all.FirstOrDefault(t => t.Obj is IItemRows);
            else list = Find(name, o => o is IItemRows || o is Layout, all);
            if (list == null) { Message("! no list" + (name == null ? "" : " called '" + name + "'")); return; }
            if (!Enabled(list.Obj)) { Message("! that list is disabled"); return; }
            if (list.Obj is IItemRows rows)
            {
                var items = SafeRows(rows).Where(r => !r.IsHeader).ToList();
                if (n < 0 || n >= items.Count) { Message("! the list has " + items.Count + " items"); return; }
                if (!string.IsNullOrEmpty(inner))
                {
                    var t = Find(inner, null, all.Where(x => x.Rows == rows && x.RowIndex == n));
                    if (t == null) { Message("! no '" + inner + "' in item " + n); return; }
                    if (!Tap(t)) Message("! '" + inner + "' does not react to a tap");
                    return;
                }
                var root = items[n].View;
                if (root != null && HasTap(root))
                {
                    if (!Tap(new Target { Obj = root, Rows = rows, RowIndex = n })) Message("! item " + n + " does not react to a tap");
                    return;
                }
                rows.TapItem(n);
                return;
            }
            var layout = (Layout)list.Obj;
            var kids = OrderedChildren(layout).Where(Visible).ToList();
            if (n < 0 || n >= kids.Count) { Message("! it has " + kids.Count + " items"); return; }
            var sub = Walk(kids[n], null, -1).ToList();
            var target = string.IsNullOrEmpty(inner) ? sub.FirstOrDefault(x => HasTap(x.Obj as Element) || x.Obj is Button || x.Obj is ImageButton) ?? sub.First() : Find(inner, null, sub);
            if (target == null || !Tap(target)) Message("! item " + n + " does not react to a tap");
        }

        static void Back(Application app)
        {
            if (Pending != null) { Cancel(); return; }
            var popup = Popups.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed()) PopPopup(popup);
                return;
            }
            if (app == null) return;
            var top = app.TopPage;
            if (top == null) return;
            if (app.ModalPages.Count > 0)
            {
                if (!top.SendBackButtonPressed()) app.PopModal();
                return;
            }
            if (!top.SendBackButtonPressed()) Message("(back on the first page: the app would close)");
        }
    }
}
