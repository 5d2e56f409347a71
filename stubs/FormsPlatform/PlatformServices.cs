// Part of a stand-in for the device platform (no renderers): the services Xamarin.Forms asks a
// platform for, answered for a text screen.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsPlatform
{
    class PlatformServices : IPlatformServices
    {
        public PlatformServices(string runtimePlatform)
        {
            RuntimePlatform = runtimePlatform;
        }

        public string RuntimePlatform { get; }

        public bool IsInvokeRequired
        {
            get { return !Platform.IsUiThread; }
        }

        public OSAppTheme RequestedTheme
        {
            // The theme is always Light here, whatever the system uses; a device reports its own
            // setting.
            get { return OSAppTheme.Light; }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            Platform.Post(action);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        /// <summary>
        /// A text screen has one font size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            return 14;
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Every view measures as zero size here, whereas a device's renderer measures the
            // native control.
            return new SizeRequest(Size.Zero);
        }

        public void OpenUriAction(Uri uri)
        {
            // A link is only printed here, not opened in a browser.
            Console.WriteLine("opened: " + uri);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new Store();
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(t => Platform.Post(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }));
        }

        /// <summary>
        /// Each of these throws NotSupportedException here, whereas a device's platform provides
        /// the service.
        /// </summary>
        public Ticker CreateTicker() { throw new NotSupportedException(); }
        public string GetHash(string input) { throw new NotSupportedException(); }
        public string GetMD5Hash(string input) { throw new NotSupportedException(); }
        public Color GetNamedColor(string name) { throw new NotSupportedException(); }
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { throw new NotSupportedException(); }
        public void QuitApplication() { throw new NotSupportedException(); }
    }

    /// <summary>
    /// The app's storage, a folder in the temporary folder; Xamarin.Forms keeps its image cache
    /// there, which no renderer fills here.
    /// </summary>
    class Store : IIsolatedStorageFile
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "FormsPlatform");

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Path.Combine(root, path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Path.Combine(root, path)));
        }

        public Task<bool> GetFileExistsAsync(string path) { throw new NotSupportedException(); }
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) { throw new NotSupportedException(); }
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) { throw new NotSupportedException(); }
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) { throw new NotSupportedException(); }
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }

    /// <summary>
    /// Sends async continuations to the UI loop.
    /// </summary>
    class UiContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state)
        {
            Platform.Post(() => callback(state));
        }
    }
}
