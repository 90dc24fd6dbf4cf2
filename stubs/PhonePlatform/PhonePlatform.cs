// Stand-in for the phone's side of Xamarin.Forms (what Forms.Init sets up on a device): the platform
// services behind Device (a main-thread queue, timers, a ticker, named and native sizes, opening a
// URL, which here prints it), the system resources and the store behind Application.Properties.
// Shared by the Phone host (stubs/Phone) and the Android stand-in (stubs/Android).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// Answers the platform calls of Forms from fixed values and in-process state instead of a
    /// device. Main-thread work waits in a queue that runs only while a caller drives RunQueued.
    /// Init installs these services once per process, and later calls return at once.
    /// </summary>
    public class PhonePlatform : IPlatformServices
    {
        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly SynchronizationContext context = new PhoneSynchronizationContext();
        static int mainThread;
        static bool started;

        /// <summary>The URLs the app asked the phone to open, in order.</summary>
        public static readonly List<string> Opened = new List<string>();

        public static void Init()
        {
            if (started)
                return;
            started = true;
            mainThread = Thread.CurrentThread.ManagedThreadId;
            Device.PlatformServices = new PhonePlatform();
            Device.Info = new PhoneDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
            DependencyService.Register<IDeserializer, PhoneProperties>();
        }

        /// <summary>Makes the calling thread the main thread: it runs the queue from now on.</summary>
        public static void TakeMainThread()
        {
            mainThread = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Runs the queued main-thread work, waiting up to timeoutMs for the first item; false if none came.</summary>
        public static bool RunQueued(int timeoutMs)
        {
            TakeMainThread();
            Action action;
            lock (gate)
            {
                if (queue.Count == 0 && timeoutMs > 0)
                    Monitor.Wait(gate, timeoutMs);
                if (queue.Count == 0)
                    return false;
                action = queue.Dequeue();
            }
            action();
            while (true)
            {
                lock (gate)
                {
                    if (queue.Count == 0)
                        return true;
                    action = queue.Dequeue();
                }
                action();
            }
        }

        static void Enqueue(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        public bool IsInvokeRequired => Thread.CurrentThread.ManagedThreadId != mainThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Enqueue(action);

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneStorage();

        /// <summary>
        /// Only records and prints the address, where Forms on Android starts an activity to open
        /// it.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            lock (Opened)
                Opened.Add(uri.ToString());
            Console.WriteLine("[phone] open " + uri);
        }

        /// <summary>
        /// Ticks run only when RunQueued drains the queue, where Forms on Android posts them to the
        /// device's main looper.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Enqueue(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => Console.WriteLine("[phone] quit");

        /// <summary>Text is measured as if each character were half the font size wide and lines were 1.2 times as high.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var fontSize = (view.GetType().GetProperty("FontSize")?.GetValue(view) as double?) ?? 14;
            var text = view.GetType().GetProperty("Text")?.GetValue(view) as string ?? "";
            var width = Math.Max(1, text.Length) * fontSize / 2;
            var lines = 1.0;
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && width > widthConstraint)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            return new SizeRequest(new Size(width, lines * fontSize * 1.2));
        }

        class PhoneSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>Animations are switched off on this phone, so Forms runs each one straight to its end.</summary>
        class PhoneTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer() { }

            protected override void DisableTimer() { }
        }

        /// <summary>The app's own storage, which Forms' image cache asks for; this phone keeps no files in it.</summary>
        class PhoneStorage : IIsolatedStorageFile
        {
            public Task CreateDirectoryAsync(string path) => Task.CompletedTask;

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(false);

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(DateTimeOffset.MinValue);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new MemoryStream());

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new MemoryStream());
        }

        class PhoneDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// Fixed sizes, where Forms on Android reads them from the device's display metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        class PhoneResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PhoneProperties : IDeserializer
        {
            /// <summary>
            /// Kept in memory, so the properties last only for one run of the process, where Forms
            /// writes them to a file in the app's storage.
            /// </summary>
            static IDictionary<string, object> saved = new Dictionary<string, object>();

            public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(saved));

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                saved = new Dictionary<string, object>(properties);
                return Task.CompletedTask;
            }
        }
    }
}
