using Xamarin.Forms;
using JalsaNo.CustomControl.CustomView;
using JalsaNo.Database;
using JalsaNo.Views.Login;

namespace JalsaNo
{
    public class App : Application
    {
        /// <summary>
        /// A stored Remember-me setting opens the shell at once; otherwise the user signs in first.
        /// </summary>
        public App()
        {
            UserSettings settings = new DBHelper().GetSettings();
            SystemSettings.IsRememberMe = settings != null && settings.RememberMe;
            if (SystemSettings.IsRememberMe)
            {
                MainPage = new AppShell();
            }
            else
            {
                MainPage = new CustomNavigationPage(new LoginPage());
            }
        }
    }
}
