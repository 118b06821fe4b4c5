// Stand-in for the platform part of Xamarin.Essentials: the served package's netstandard build only
// throws, and a phone's head brings the real one. It reports the phone's network state: Internet
// until the phone stand-in or a test says otherwise.
namespace Xamarin.Essentials
{
    // The values are the real ones: the app has them compiled in as constants.
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }
}
