/*
 * Loads the stored user record into four entry fields when the page is built, and sends edited
 * values to the account service when the edit button is clicked. The click handler first checks
 * for internet access and that no field is empty, then shows a loading mask while the update runs.
 * On a successful response it replaces the local user data with the server's copy and resets the
 * main page to a new shell. Failures show an alert and leave the local data as it was.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.Database;
using JalsaNo.Model.Login;
using JalsaNo.Services;

namespace JalsaNo.Views.UserProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        AccountService accountService;
        DBHelper dbhelper;
        /// <summary>
        /// The default instance is replaced in the constructor by the stored record, whose userid
        /// is sent with every update.
        /// </summary>
        UserData userData = new UserData();
        public EditProfilePage()
        {
            accountService = new AccountService();
            // The entries must be created by InitializeComponent before the stored values are
            // copied into them below.
            InitializeComponent();
            dbhelper = new DBHelper();
            userData = dbhelper.GetUserData();
            fnameEntry.Text = userData.fname;
            lnameEntry.Text = userData.lname;
            cnicEntry.Text = userData.cnic;
            phoneEntry.Text = userData.phone;
        }

        /// <summary>
        /// Combines the stored user id with the current text of each entry, so fields the user did
        /// not touch are sent unchanged. Any exception becomes null, which the click handler
        /// reports as a generic retry message.
        /// </summary>
        public async Task<ResponseLoginModel> UpadteUser()
        {
            try
            {
                UpdateUser updateUser = new UpdateUser();
                updateUser.user_id = userData.userid;
                updateUser.cnic = cnicEntry.Text;
                updateUser.fname = fnameEntry.Text;
                updateUser.lname = lnameEntry.Text;
                updateUser.phone = phoneEntry.Text;
                return await accountService.UpdateUser(updateUser);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private async void EDITButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    if (string.IsNullOrEmpty(fnameEntry.Text) || string.IsNullOrEmpty(lnameEntry.Text) ||
                    string.IsNullOrEmpty(cnicEntry.Text) || string.IsNullOrEmpty(phoneEntry.Text))
                        await DisplayAlert("alert..!", "Please input all data", "OK");
                    else
                    {
                        // The mask is only shown on this path, but the finally block hides it on
                        // every path, including the alert branches and a rethrown exception.
                        UserDialogs.Instance.ShowLoading("Updating", MaskType.Black);
                        ResponseLoginModel response = await UpadteUser();

                        if (response != null)
                        {
                            if (response.Status == true)
                            {
                                // The record is built from the response rather than the entries,
                                // so the local copy matches what the server returned.
                                UserData userdata = new UserData();
                                userdata.Msg = response.Msg;
                                userdata.Status = response.Status;
                                userdata.userid = response.Data.id;
                                userdata.fname = response.Data.fname;
                                userdata.lname = response.Data.lname;
                                userdata.username = response.Data.username;
                                userdata.phone = response.Data.phone;
                                userdata.cnic = response.Data.cnic;
                                // The existing stored user data is cleared before the server's
                                // version is added.
                                dbhelper.DeleteAllUserData();
                                dbhelper.AddUser(userdata);
                                // Replacing the main page leaves this page and rebuilds the shell,
                                // which can then show the updated data.
                                Application.Current.MainPage = new AppShell();
                            }
                            else
                            {
                                await DisplayAlert("Error", response.Msg, "OK");
                            }
                        }

                        else
                        {
                            await DisplayAlert("Error", "Please try again", "OK");
                        }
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
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
