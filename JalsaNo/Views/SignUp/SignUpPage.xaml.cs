/*
 * Code-behind for a registration page that checks the form, posts it through a view model, and on
 * success swaps the app's root page and saves the returned user locally. The button handler checks
 * things in this order: network first, then the five required entries, then the two password
 * boxes, and only then calls the server. A loading overlay covers the request and is hidden in a
 * finally block. The stored user data and the remember-me setting come from the server reply and
 * the checkbox; the password is not among the stored fields.
 */
using Acr.UserDialogs;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.Database;
using JalsaNo.Model.SignUp;
using JalsaNo.ViewModel.SignUp;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;

namespace JalsaNo.Views.SignUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : ContentPage
    {
      /// <summary>
      /// Created once per page and reused for every registration attempt.
      /// </summary>
      private  SignUpViewModel signUpViewModel;
        public SignUpPage()
        {
            this.signUpViewModel = new SignUpViewModel();
            InitializeComponent();
        }


        private async void SignUpButton_Clicked(object sender, EventArgs e)
        {
            try
            {
               // Without internet access none of the form checks run; the only response is the
               // connection alert near the end.
               if(Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // All five entries are required, email included, and any null or empty one
                    // stops the handler before loading is shown.
                    if (string.IsNullOrEmpty(fNameEntry.Text) || string.IsNullOrEmpty(LNameEntry.Text) ||string.IsNullOrEmpty(cnicEntry.Text) || string.IsNullOrEmpty(phoneEntry.Text) || string.IsNullOrEmpty(emailEntry.Text))
                    {
                        await DisplayAlert("alert..!", "Please fill required data", "OK");
                        return;
                    }
                    if (string.IsNullOrEmpty(firstpassword.Text) || string.IsNullOrEmpty(confirmpassword.Text))
                    {
                        await DisplayAlert("alert..!", "Please Enter Password", "OK");
                        return;
                    }
                    // string.Equals with no comparison option is ordinal and case-sensitive, so
                    // "Abc" and "abc" are reported as not matching.
                    if (!string.Equals(firstpassword.Text, confirmpassword.Text))
                    {
                        await DisplayAlert("alert..!", "Password and Confirm password not match", "OK");
                        return;
                    }

                    UserDialogs.Instance.ShowLoading("Registering", MaskType.Gradient);
                    string ticks = System.DateTime.Now.Ticks.ToString();
                    string email = "";
                    if (!string.IsNullOrEmpty(emailEntry.Text))
                    {
                        email = emailEntry.Text;
                    }
                    else
                    {
                        email = "renrelia" + ticks + "@gmail";
                    }



                    SignUpModel signUpModel = new SignUpModel()
                    {
                        cnic = cnicEntry.Text,
                        email = email,
                        fname = fNameEntry.Text,
                        lname = LNameEntry.Text,
                        password = firstpassword.Text,
                        phone = phoneEntry.Text,

                    };


                    // A null reply is handled below with the generic error alert.
                    ResponseSignUpModel ResponseSignUpModel = await this.signUpViewModel.Post(signUpModel, null);
                    if (ResponseSignUpModel != null)
                    {

                        if (ResponseSignUpModel.status == true)
                        {

                            UserDialogs.Instance.Toast("Welcome to RenreLia You are successfully registred");
                            // The handler keeps running after the root page is replaced, so the
                            // local saves below still happen.
                            Application.Current.MainPage = new AppShell();

                            DBHelper dBHelper = new DBHelper();
                            UserData userData = new UserData();
                            userData.Msg = ResponseSignUpModel.msg;
                            userData.Status = ResponseSignUpModel.status;
                            // The numeric or other id from the reply is stored as text.
                            userData.userid = ResponseSignUpModel.data.id.ToString();
                            userData.fname = ResponseSignUpModel.data.fname;
                            userData.lname = ResponseSignUpModel.data.lname;
                            userData.username = ResponseSignUpModel.data.username;
                            userData.phone = ResponseSignUpModel.data.phone;
                            userData.cnic = ResponseSignUpModel.data.cnic;
                            // Each store's delete call comes before the matching add, so the new
                            // record is written after the existing entries are cleared.
                            dBHelper.DeleteAllUserData();
                            dBHelper.AddUser(userData);
                            UserSettings userSettings = new UserSettings();
                            // Saves the checkbox state as it is at the moment registration
                            // succeeds.
                            userSettings.RememberMe = IsRememberMe.IsChecked;
                            dBHelper.DeleteAllSettings();
                            dBHelper.AddSetting(userSettings);


                        }
                        else
                        {
                            // The server's message is shown when present; an empty or null one
                            // falls back to the generic text.
                            if (string.IsNullOrEmpty(ResponseSignUpModel.msg))
                            {
                                await DisplayAlert("Error", "Some thing went worng plese try again", "OK");
                            }
                            else
                            {
                                await DisplayAlert("Error", ResponseSignUpModel.msg, "OK");

                            }


                        }
                    }
                    else
                    {
                        await DisplayAlert("Error", "Some thing went worng plese try again", "OK");
                    }
                }
                else
                {
                    await DisplayAlert("alert..!", "Please check your internet connection", "OK");
                }
            }
            catch(Exception)
            {
                // A bare throw rethrows the same exception with its stack trace; the finally block
                // still runs first.
                throw;
            }

            finally

            {
                // Runs on every exit path, including the early validation returns where no loading
                // was shown.
                UserDialogs.Instance.HideLoading();
            }

          
        }
    }
}
