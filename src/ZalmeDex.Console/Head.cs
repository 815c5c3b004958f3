/*
 * Finds the console head's data folder and registers the head's service classes with
 * Xamarin.Forms' DependencyService, so shared code that asks DependencyService for one of these
 * interfaces gets the class paired with it here. Program.Main calls Register before it creates the
 * App.
 */
using System;
using System.IO;
using Xamarin.Forms;

namespace ZalmeDex.ConsoleHead
{
    public static class Head
    {
        // The app's data folder: ZALMEDEX_DATA, else "data" under the current folder.
        public static string DataFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("ZALMEDEX_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Directory.GetCurrentDirectory(), "data");
                // Runs on every read, so a caller can combine a file name with the result at once;
                // a folder that already exists is left as it is.
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        // Registers the app's own DependencyService implementations, as the Android head does.
        public static void Register()
        {
            DependencyService.Register<IDatabaseConnection, DatabaseConnection>();
            DependencyService.Register<IAppVersionProvider, AppVersionProvider>();
            DependencyService.Register<IAppVersion, AppVersionProvider>();
            DependencyService.Register<IServiceStartStop, ServiceStartStop>();
            DependencyService.Register<IMediaService, MediaService>();
            DependencyService.Register<Helpers.IImageIos, ImageStore>();
            DependencyService.Register<IMessage, ScreenMessages>();
            DependencyService.Register<CrudInterface, ScreenMessages>();
            DependencyService.Register<IKeyboardHelper, ScreenMessages>();
            DependencyService.Register<Helpers.GetCssStyle, CssStyle>();
        }
    }
}
