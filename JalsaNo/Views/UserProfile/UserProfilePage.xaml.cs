/*
 * Shows the stored user's phone, CNIC and first and last name, read once from the local database
 * when the page is built, and opens the profile-edit or password-change page on top of the
 * navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JalsaNo.Views.UserProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage
    {
        Database.UserData userData = new Database.UserData();
        public UserProfilePage()
        {
            // Must run first, since it creates the labels assigned below.
            InitializeComponent();

            Database.DBHelper dBHelper = new Database.DBHelper();
            userData = dBHelper.GetUserData();

            // Labels are set only here, so they show the data as it was when the page was
            // constructed.
            phonelabel.Text = userData.phone;
            cniclabel.Text = userData.cnic;
            fnamelabel.Text = userData.fname;
            lnamelabel.Text = userData.lname;
        }

        private async void EditButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new EditProfilePage());
        }

        private async void ResetPasswordButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePasswordPage());
        }
    }
}
