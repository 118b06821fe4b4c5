/*
 * Backs a Xamarin.Forms page that sends the phone number the user typed to the account service as
 * a password-reset request, then reports the result in an alert. A loading overlay covers the page
 * while the request runs, and the finally block hides it even if the call throws.
 */
using Acr.UserDialogs;
using System;
using JalsaNo.Services;
using JalsaNo.ViewModel.Booking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalsaNo.Views.ForgotPassword
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        private readonly AccountService accountService;
        public ForgotPasswordPage()
        {
            InitializeComponent();
            accountService = new AccountService();
        }
        private async void ForgotButton_Clicked(object sender, EventArgs e)
        {
            // A null or empty entry returns before the overlay appears, so no request is sent and
            // the user sees nothing.
            if (string.IsNullOrEmpty(phoneEntry.Text))
            {
                return;
            }
            try
            {
                UserDialogs.Instance.ShowLoading("Please wait sending message", MaskType.Black);
                forgotPasswordModel model = new forgotPasswordModel()
                {
                    phone = phoneEntry.Text
                };
                ApiResponseModel resp = await accountService.ForgotPassword(model);
                // A null response shows no alert, but the overlay still closes.
                if (resp != null)
                {
                    if (resp.status)
                    {
                        await DisplayAlert("Sent", "Your password is sent to your phone", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Error", resp.msg, "OK");
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally { UserDialogs.Instance.HideLoading(); }
        }
    }
}
