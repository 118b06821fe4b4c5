/*
 * Changes the password of the user whose record is loaded from the local database when the page is
 * built. On a click, the confirmed password and that user's id go to the account service, but only
 * when the device reports internet access. A successful reply resets the app to its shell; a
 * failed reply shows the server's message, and a null reply shows a generic error.
 */
using System;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.Database;
using JalsaNo.Services;
using JalsaNo.ViewModel.Booking;

namespace JalsaNo.Views.UserProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        AccountService accountService;
        UserData userData = new UserData();
        public ChangePasswordPage()
        {
            InitializeComponent();
            DBHelper dBHelper = new DBHelper();
            // The user id sent with the request is read from this record at click time.
            userData = dBHelper.GetUserData();
            accountService = new AccountService();
        }

        private async void ChangeButton_Clicked(object sender, EventArgs e)
        {
            // An empty confirm field ends the click silently, before any loading overlay is shown.
            if (string.IsNullOrEmpty(confirmPasswordinput.Text))
            {
                return;
            }
            try 
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    UserDialogs.Instance.ShowLoading("Updating", MaskType.Black);
                    ChangePasswordModel changePasswordModel = new ChangePasswordModel();
                    changePasswordModel.password = confirmPasswordinput.Text;
                    changePasswordModel.user_id = userData.userid;
                    ApiResponseModel apiResponseModel = await accountService.ChangePassword(changePasswordModel);
                    if (apiResponseModel != null)
                    {
                        if (apiResponseModel.status)
                        {
                            await DisplayAlert("Change", "Your password is changed successfully", "OK");
                            // Replacing MainPage drops this page and its navigation stack.
                            Application.Current.MainPage = new AppShell();
                        }
                        else
                        {
                            await DisplayAlert("Error", apiResponseModel.msg, "OK");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Error", "Some thing went worng please try again", "OK");
                    }
                }
                else
                {
                    await DisplayAlert("alert..!", "Please check your internet connection", "OK");
                }

                
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                // Runs on every path, including the offline branch where no overlay was shown and
                // before an exception is rethrown.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
    /// <summary>
    /// Request body passed to ChangePassword.
    /// </summary>
    public class ChangePasswordModel
    {
        public string user_id { get; set; }
        public string password { get; set; }
    }
}
