// Stand-in for Xamarin.Forms (headless object model): Device (Android, main-thread dispatch to the screen's SynchronizationContext, timers, OpenUri).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string macOS = "macOS";

        // The context of the UI thread (the text screen's loop); null runs main-thread work on the posting thread's context or inline.
        public static SynchronizationContext MainThreadContext { get; set; }

        /// <summary>
        /// OS and RuntimePlatform are fixed to Android here, unlike Xamarin.Forms, which reports
        /// the platform it runs on.
        /// </summary>
        public static TargetPlatform OS => TargetPlatform.Android;
        public static string RuntimePlatform => Android;
        public static FlowDirection FlowDirection => FlowDirection.LeftToRight;

        static SynchronizationContext Target => MainThreadContext ?? SynchronizationContext.Current;

        /// <summary>
        /// With neither MainThreadContext nor a current context, the action runs inline on the
        /// calling thread, whereas Xamarin.Forms always queues it to the UI thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            var ctx = Target;
            if (ctx != null) ctx.Post(_ => action(), null);
            else action();
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            BeginInvokeOnMainThread(() => { try { action(); tcs.SetResult(null); } catch (Exception e) { tcs.SetException(e); } });
            return tcs.Task;
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            BeginInvokeOnMainThread(() => { try { tcs.SetResult(func()); } catch (Exception e) { tcs.SetException(e); } });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            BeginInvokeOnMainThread(async () => { try { await funcTask(); tcs.SetResult(null); } catch (Exception e) { tcs.SetException(e); } });
            return tcs.Task;
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            BeginInvokeOnMainThread(async () => { try { tcs.SetResult(await funcTask()); } catch (Exception e) { tcs.SetException(e); } });
            return tcs.Task;
        }

        // Calls callback every interval on the captured context while it returns true.
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var ctx = Target;
            Timer timer = null;
            timer = new Timer(_ =>
            {
                void Tick()
                {
                    bool again;
                    try { again = callback(); }
                    catch (Exception) { timer.Dispose(); throw; }
                    if (again) timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else timer.Dispose();
                }
                if (ctx != null) ctx.Post(__ => Tick(), null);
                else Tick();
            }, null, Timeout.Infinite, Timeout.Infinite);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Only prints the URI to the console, whereas Xamarin.Forms hands it to the platform to
        /// open.
        /// </summary>
        public static void OpenUri(Uri uri) => Console.WriteLine("Open URI: " + uri?.OriginalString);

        public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => GetNamedSize(size, targetElementType);
        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());
        /// <summary>
        /// Sizes come from a fixed table, unlike Xamarin.Forms, which asks the platform for them.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default:
                    if (targetElementType != null && (typeof(Button).IsAssignableFrom(targetElementType) || typeof(Entry).IsAssignableFrom(targetElementType))) return 18;
                    return 14;
            }
        }

        public static void OnPlatform(Action iOS = null, Action Android = null, Action WinPhone = null, Action Default = null)
        {
            if (Android != null) Android();
            else Default?.Invoke();
        }

        public static T OnPlatform<T>(T iOS, T Android, T WinPhone) => Android;
    }
}
