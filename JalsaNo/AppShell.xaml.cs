/*
 * Shell that, when the user confirms logout, wipes stored settings and user data and makes a login
 * page the app's root.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.CustomControl.CustomView;
using JalsaNo.Database;
using JalsaNo.Views.Complaint;
using JalsaNo.Views.Login;

namespace JalsaNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        private DBHelper dbHelper;
        public AppShell()
        {
            InitializeComponent();
            dbHelper = new DBHelper();
        }

        private async void MenuItemLogout_Clicked(object sender, EventArgs e)
        {
            // DisplayAlert yields true only for Yes; choosing No changes nothing.
            if (await DisplayAlert("Logout", "Would you like to logout", "Yes", "No"))
            {
                dbHelper.DeleteAllSettings();
                dbHelper.DeleteAllUserData();

                // The login page replaces this shell as root, after the data is cleared.
                Application.Current.MainPage = new CustomNavigationPage(new LoginPage());
            }
        }
    }
}
