/*
 * Cancels a booked ticket by its PNR. The constructor loads the stored user record and creates the
 * account service. The submit handler sends that user's id with the entered PNR through the
 * service, shows the server's message, and after a successful cancel replaces the app's root page.
 */
using System;
using JalsaNo.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.Database;
using Acr.UserDialogs;
using Xamarin.Essentials;
using JalsaNo.ViewModel.Booking;

namespace JalsaNo.Views.Refund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefundPage : ContentPage
    {
        private AccountService accountService;
        /// <summary>
        /// This default instance is replaced in the constructor by the stored record, whose userid
        /// is read when the user submits.
        /// </summary>
        UserData userData = new UserData();

        public RefundPage()
        {

            InitializeComponent();
            DBHelper dBHelper = new DBHelper();
            userData = dBHelper.GetUserData();

            accountService = new AccountService();
        }

        private async void SubmitCancelButton_Clicked(object sender, EventArgs e)
        {
            // An empty PNR returns before the try, so no loading dialog is shown and none needs
            // hiding.
            if (string.IsNullOrEmpty(pnrinput.Text)) { return; }
            try
            {
                if(Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    UserDialogs.Instance.ShowLoading("Canceling Ticket", MaskType.Gradient);
                    CancelTicketModel cancelTicketModel = new CancelTicketModel();
                    cancelTicketModel.user_id = userData.userid;
                    cancelTicketModel.pnr = pnrinput.Text;
                    ApiResponseModel response = await accountService.CancelTicket(cancelTicketModel);
                    // A null response gets the same generic error as an exception.
                    if (response != null)
                    {
                        if (response.status == true)
                        {
                            await DisplayAlert("Change", response.msg, "OK");
                            // Setting a new root page discards the current navigation stack and
                            // returns the user to the shell's start.
                            Application.Current.MainPage = new AppShell();
                        }
                        else
                        {
                            await DisplayAlert("Error", response.msg, "OK");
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
                await DisplayAlert("Error", "Some thing went worng please try again", "OK");
            }
            finally
            {
                // This runs on every path inside the try, including the offline alert, where no
                // loading dialog was shown.
                UserDialogs.Instance.HideLoading();
            }
        }
    }

    /// <summary>
    /// Holds the two values the cancel request sends: the stored user id and the typed PNR.
    /// </summary>
    public class CancelTicketModel
    {
        public string user_id { get; set; }
        public string pnr { get; set; }
    }
}
