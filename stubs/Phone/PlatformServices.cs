// Stand-in for the Xamarin.Forms platform services that a phone's head registers in Forms.Init:
// Android's platform name, the UI loop, the named font sizes and the light theme. Opening a link
// only tells the phone to show it. Members that no flow reaches throw.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JalsaNo.Phone
{
    public class PlatformServices : IPlatformServices
    {
        private readonly UiLoop loop;
        private readonly Action<Uri> openUri;

        public PlatformServices(UiLoop loop, Action<Uri> openUri)
        {
            this.loop = loop;
            this.openUri = openUri;
        }

        public bool IsInvokeRequired => !loop.IsLoopThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 14;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public void OpenUriAction(Uri uri) => openUri(uri);

        /// <summary>
        /// Every view measures as zero size here, whereas a real platform measures the native
        /// control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        /// <summary>
        /// Throws, where a real platform supplies the ticker that drives Forms animations.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Device.StartTimer throws here instead of scheduling the repeating callback as a real
        /// platform does.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();
    }

    /// <summary>
    /// The phone's own resources: none beyond the app's.
    /// </summary>
    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
