using Xamarin.Forms;

namespace JalsaNo.CustomControl.CustomView
{
    /// <summary>
    /// A navigation page with the app's blue bar and white text.
    /// </summary>
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
            BarBackgroundColor = Color.FromHex("#2A65EA");
            BarTextColor = Color.White;
        }
    }
}
