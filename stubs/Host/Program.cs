// Stand-in for the phone platform project, which a headless machine has no use for: it does the platform's
// part of Xamarin.Forms (platform services, system resources, the notification service), starts the app
// and prints the page that opens. No renderer is written: ListView cells are made by enumerating
// TemplatedItems, as a renderer would. The tests start the app through the same set-up.
// Usage: Host [--omdb]   (--omdb also starts the OMDb stand-in and points OMDB_ADDRESS at it)
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using TvSeries.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TvSeries.Host
{
    public static class Platform
    {
        static bool _initialized;

        static void Main(string[] args)
        {
            if (args.Contains("--omdb"))
                Environment.SetEnvironmentVariable("OMDB_ADDRESS", OmdbServer.Omdb.Start(5057));

            var app = Start();
            var page = ((NavigationPage)app.MainPage).CurrentPage;
            Console.WriteLine(page.Title);
            Print(page);
        }

        /// <summary>Sets up the platform's part once, then creates the app as a phone's platform project does.</summary>
        public static App Start()
        {
            if (!_initialized)
            {
                _initialized = true;
                Device.PlatformServices = new HeadlessPlatformServices();
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                DependencyService.Register<INotificationService, ConsoleNotificationService>();
            }

            var app = new App();
            app.DescendantAdded += (sender, e) => Enable(e.Element);
            Enable(app.MainPage);
            foreach (var page in app.MainPage.Navigation.NavigationStack) Enable(page);
            return app;
        }

        // A page that the platform shows is enabled; only then does it send its action sheets.
        static void Enable(Element element)
        {
            if (element is Page page) page.IsPlatformEnabled = true;
        }

        /// <summary>Prints the text of the visible labels, list rows included.</summary>
        public static void Print(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            if (element is Label label) Console.WriteLine(label.Text);

            if (element is ListView list)
            {
                foreach (var cell in list.TemplatedItems.OfType<ViewCell>()) Print(cell.View);
            }
            else
            {
                foreach (var child in ((IElementController)element).LogicalChildren) Print(child);
            }
        }
    }

    /// <summary>Prints each reminder that a phone would set.</summary>
    public class ConsoleNotificationService : INotificationService
    {
        public void SetReminderNotification(DateTime time, string episodeId, string title, string message, int id)
        {
            Console.WriteLine($"Reminder {id} at {time:g}: {title}, {message} ({episodeId})");
        }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class HeadlessPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => "Headless";

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();

        public void OpenUriAction(Uri uri) => Console.WriteLine("Open " + uri);

        public void QuitApplication() => Environment.Exit(0);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
        }
    }

    /// <summary>The app's private storage (Xamarin.Forms keeps its image cache there): a folder beside the program.</summary>
    class FolderStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(AppContext.BaseDirectory, "storage", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class HeadlessTicker : Ticker
    {
        Timer _timer;

        protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 16, 16);

        protected override void DisableTimer() => _timer?.Dispose();
    }
}
