/*
 * Collects a complaint and sends it through the account service. The constructor reads the stored
 * user record once. On button click the page checks that the email and complaint fields are
 * filled, then adds the stored first name and phone to the request and shows a loading overlay
 * while it waits. A true status shows a thank-you alert and replaces the main page with a new
 * shell; a false status or null response shows an error and keeps the form.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.Services;
using JalsaNo.ViewModel.Booking;
using JalsaNo.ViewModel.Complaint;

namespace JalsaNo.Views.Complaint
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComplaintPage : ContentPage
    {
        AccountService accountService;
        /// <summary>
        /// The constructor replaces this with the stored record, whose name and phone go into each
        /// complaint.
        /// </summary>
        Database.UserData userData = new Database.UserData();
        public ComplaintPage()
        {
            InitializeComponent();
            Database.DBHelper dBHelper = new Database.DBHelper();
            userData = dBHelper.GetUserData();
            accountService = new AccountService();
        }

        private async void ComplaintButton_Clicked(object sender, EventArgs e)
        {
            // Whitespace-only text passes this check.
            if (string.IsNullOrEmpty(emailEntry.Text) || string.IsNullOrEmpty(compaliantText.Text))
            {
                await DisplayAlert("Alert..!", "Please Fill Data", "OK");
                return;
            }
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Sending Complaint", Acr.UserDialogs.MaskType.Black);
                ComplaintModelApi complaintModelApi = new ComplaintModelApi();
                complaintModelApi.email = emailEntry.Text;
                complaintModelApi.enquiry = compaliantText.Text;
                complaintModelApi.name = userData.fname;
                complaintModelApi.phone = userData.phone;
                ApiResponseModel responseModel = await accountService.SendCompalint(complaintModelApi);
                if (responseModel != null)
                {
                    if (responseModel.status)
                    {
                        await DisplayAlert("Thank you", "Your enquiry has been sent successfully", "OK");
                        Application.Current.MainPage = new AppShell();
                    }
                    else
                    {
                        await DisplayAlert("Error", "Something went worng please try again", "OK");
                    }
                }
                else
                {
                    await DisplayAlert("Error", "Something went worng please try again", "OK");
                }
            }
            catch (Exception)
            {

                // Rethrown only after the finally block has hidden the overlay.
                throw;
            }
            finally
            {
                // Runs on every exit from the try block, including alerts and exceptions.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            
        }
    }
}
