// Stand-in for Acr.UserDialogs (not served by NuGet here): only the members the app calls.
// The phone's dialogs live in the host, which sets UserDialogs.Instance, as a phone head does at start.
namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Black,
        Gradient,
        Clear
    }

    public interface IUserDialogs
    {
        void ShowLoading(string title, MaskType maskType);
        void HideLoading();
        void Toast(string title);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; }
    }
}
