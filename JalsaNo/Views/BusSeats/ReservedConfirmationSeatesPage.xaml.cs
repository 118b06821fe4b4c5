/*
 * Shows a confirmation page for the seats picked on a bus trip and sends the booking request. The
 * constructor fills the route and date labels and builds one seat string from the chosen seats.
 * The confirm handler combines that string, the trip fields, the locally stored user's contact
 * data, the payment choice and the male and female counts into one request for
 * AccountService.Booking. It then reports the server's message and resets the app to a new
 * AppShell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.Database;
using JalsaNo.Services;
using JalsaNo.Views;
using JalsaNo.ViewModel.Booking;
using JalsaNo.Model.Booking;
using Acr.UserDialogs;

namespace JalsaNo.Views.BusSeats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservedConfirmationSeatesPage : ContentPage
    {
        List<SeatModel> ReservedSeats = new List<SeatModel>();
        BookingBusListModel BookingModel = new BookingBusListModel();
        BookingModel BookingModelData = new BookingModel();
        /// <summary>
        /// Built once in the constructor and later sent unchanged as seat_number. For seats A1 and
        /// B2 it holds "A1, B2, ", with a trailing separator.
        /// </summary>
        string seates = "";
        AccountService accountService = new AccountService();
        DBHelper dbhelper = new DBHelper();

        public ReservedConfirmationSeatesPage(List<SeatModel> reservedSeats, BookingBusListModel bookingModel ,BookingModel bookingModelData)
        {
            InitializeComponent();
            BookingModelData = bookingModelData;
            this.depatureLabel.Text = bookingModel.From;
            this.arrivalLabel.Text = bookingModel.To;
            this.dateLabel.Text = bookingModel.Datestring;
            this.PaymentPicker.SelectedIndex = 0;
            foreach (var item in reservedSeats)
            {
                seates = seates + item.SeatNo + ", ";
            }
            this.seatesLabel.Text = seates;
            ReservedSeats = reservedSeats;
            BookingModel = bookingModel;
        }
        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Supplies the email, phone and cnic copied into the request further down.
                var loginuserDetail = dbhelper.GetUserData();
                UserDialogs.Instance.ShowLoading("Loading", MaskType.Black);

                // Only the male count is required. An empty female count is sent as "0" below.
                if (string.IsNullOrEmpty(noOfMaleSeatesLabel.Text))
                {
                    await DisplayAlert("Alert..!", "Please add no of male", "OK");

                }
                else

                {
                    bookSeatModel bookSeatModelobj = new bookSeatModel();
                    bookSeatModelobj.trip_assign_id_no = BookingModel.trip_assign_id_no;
                    bookSeatModelobj.trip_route_id = BookingModel.trip_route_id;
                    bookSeatModelobj.fleet_registration_id = BookingModel.fleet_registration_id;
                    bookSeatModelobj.fleet_type_id = BookingModel.fleet_type_id;
                    bookSeatModelobj.id_no = BookingModel.id_no;
                    bookSeatModelobj.user_id = BookingModel.user_id;
                    bookSeatModelobj.boarding = BookingModel.stoppage;
                    bookSeatModelobj.seat_number = seates;
                    bookSeatModelobj.total_seat = ReservedSeats.Count().ToString();
                    bookSeatModelobj.price = BookingModel.BusFare;
                    // Fare per seat times seat count. For example, BusFare "500" with 3 seats
                    // gives 1500. Convert.ToDecimal uses the current culture and throws if BusFare
                    // is not numeric.
                    decimal totalfare = Convert.ToDecimal(BookingModel.BusFare) * Convert.ToDecimal(ReservedSeats.Count());
                    bookSeatModelobj.total_fare = totalfare.ToString();
                    bookSeatModelobj.booking_date = BookingModel.Datestring;
                    bookSeatModelobj.payment_method = PaymentPicker.SelectedItem.ToString().ToLower();
                    bookSeatModelobj.email = loginuserDetail.email;
                    bookSeatModelobj.phone = loginuserDetail.phone;
                    bookSeatModelobj.cnic = loginuserDetail.cnic;
                    string maleSeates = "", femaleSeates = "";
                    if (string.IsNullOrEmpty(noOfMaleSeatesLabel.Text))
                    {
                        maleSeates = "0";
                    }
                    else
                    {
                        maleSeates = noOfMaleSeatesLabel.Text;
                    }

                    if (string.IsNullOrEmpty(noOfFemaleSeatesLabel.Text))
                    {
                        femaleSeates = "0";
                    }
                    else
                    {
                        femaleSeates = noOfFemaleSeatesLabel.Text;
                    }

                    // Packs both counts into one field, male first. For example, 2 male and 1
                    // female gives "2|1".
                    bookSeatModelobj.gender = maleSeates + "|" + femaleSeates;
                    BookingApiResponseModel bookSeatModelResponse = await accountService.Booking(bookSeatModelobj);
                    // When the response is null, no alert is shown and the user stays on this
                    // page.
                    if (bookSeatModelResponse != null)
                    {

                        if (bookSeatModelResponse.status)
                        {
                            await DisplayAlert("Thank you", bookSeatModelResponse.msg, "OK");
                            // Replacing MainPage drops this page and its whole navigation stack.
                            // The same happens after an error reply below.
                            Application.Current.MainPage = new AppShell();
                        }
                        else
                        {
                            await DisplayAlert("Error", bookSeatModelResponse.msg, "OK");
                            Application.Current.MainPage = new AppShell();
                        }
                    }
                }


            }
            catch (Exception)
            {
                // Rethrows the exception unchanged. The finally block still runs first, so the
                // loading overlay is removed on every path.
                throw;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();

            }

        }


    }
}
