/*
 * Login page code-behind. Tapping login checks for internet access and a non-empty phone and
 * password, then sends them through the view model. On success it replaces the locally stored user
 * record and settings, and swaps the app's root page to the shell. The forgot-password and sign-up
 * taps each push a new page wrapped in a blue-barred NavigationPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.Views.SignUp;
using JalsaNo.Model;
using JalsaNo.ViewModel;
using JalsaNo.CustomControl;
using JalsaNo.Views.ForgotPassword;
using Xamarin.Essentials;
using JalsaNo.Model.Login;
using Acr.UserDialogs;
using JalsaNo.Database;

namespace JalsaNo.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// One view model and one database helper per page instance, both created in the
        /// constructor so the handlers can use them.
        /// </summary>
        LoginViewModel LoginViewModel;
        DBHelper dbhelper;
        public LoginPage()
        {
            LoginViewModel = new LoginViewModel();
            dbhelper = new DBHelper();
            InitializeComponent();
        }
        private async void LoginButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    if (string.IsNullOrEmpty(firstpassword.Text) || string.IsNullOrEmpty(phoneEntry.Text))
                    {
                        await DisplayAlert("alert..!", "Please fill required data", "OK");
                        return;
                    }
                    // The finally block hides this overlay on every exit path, including the
                    // empty-field return and the offline branch where it was never shown.
                    UserDialogs.Instance.ShowLoading("Signing", MaskType.Black);
                    LoginModel model = new LoginModel();
                    model.phone = phoneEntry.Text;
                    model.password = firstpassword.Text;
                    // A null response and a response with Status false are handled separately:
                    // null gets a generic failure alert, while false shows the server's own Msg.
                    ResponseLoginModel response = await LoginViewModel.LoginAsync(model);
                    if (response != null)
                    {
                        if (response.Status)
                        {
                            UserData userData = new UserData()
                            {
                                Msg = response.Msg,
                                Status = response.Status,
                                userid = response.Data.id,
                                fname = response.Data.fname,
                                lname = response.Data.lname,
                                username = response.Data.username,
                                phone = response.Data.phone,
                                cnic = response.Data.cnic,
                            };
                            // Deleting before adding keeps at most one user row from this path, so
                            // the table holds only the latest signed-in user; the settings table
                            // at 65 follows the same pattern.
                            dbhelper.DeleteAllUserData();
                            dbhelper.AddUser(userData);
                            UserSettings settings = new UserSettings
                            {
                                RememberMe = IsRememberMe.IsChecked,
                            };
                            dbhelper.DeleteAllSettings();
                            dbhelper.AddSetting(settings);
                            // Replacing MainPage rather than pushing discards the login page from
                            // navigation, so back cannot return to it.
                            Xamarin.Forms.Application.Current.MainPage = new AppShell();
                        }
                        else
                        {
                            await DisplayAlert("Error", response.Msg, "OK");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Error", "Sign in Failed Please try again", "OK");
                    }
                }
                else
                {
                    await DisplayAlert("alert..!", "Please check your internet connection", "OK");
                }
            }
            catch (Exception)
            {
                // The bare rethrow keeps the original stack trace. Because the handler is async
                // void, the exception surfaces on the UI synchronization context rather than to a
                // caller.
                throw;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        private async void ForgotPasswordTapped(object sender, EventArgs e)
        {
            try
            {
                // The target page is wrapped in its own NavigationPage to give it a styled bar,
                // then pushed onto this page's navigation stack.
                NavigationPage navigationPage = new NavigationPage(new ForgotPasswordPage());
                navigationPage.BarBackgroundColor = Color.FromHex("#2A65EA");
                navigationPage.BarTextColor = Color.White;
                await Navigation.PushAsync(navigationPage);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private async void SignUpTapped(object sender, EventArgs e)
        {
            try
            {
                // Same wrapping and styling as the forgot-password handler, but for the sign-up
                // page.
                NavigationPage navigationPage = new NavigationPage(new SignUpPage());
                navigationPage.BarBackgroundColor = Color.FromHex("#2A65EA");
                navigationPage.BarTextColor = Color.White;
                await Navigation.PushAsync(navigationPage);
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
