/*
 * Shows the signed-in user's booked trips as a list. The constructor loads the stored user record
 * and then starts an asynchronous fetch of that user's tickets. A loading dialog covers the fetch
 * and is hidden whether or not the fetch succeeds. Each returned ticket becomes a BookingBus row
 * whose numeric status codes are turned into display words, and the finished rows replace the list
 * view's items.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Globalization;
using JalsaNo.Database;
using JalsaNo.Model.MyTickets;
using JalsaNo.Services;
using JalsaNo.Views.Booking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalsaNo.Views.TravelingHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelingHistoryPage : ContentPage
    {
        AccountService accountService;
        /// <summary>
        /// This starting instance is replaced in the constructor by the record read from the local
        /// database.
        /// </summary>
        UserData userData = new UserData();

        public TravelingHistoryPage()
        {
            InitializeComponent();
            accountService = new AccountService();
            DBHelper dBHelper = new DBHelper();
            // This must run before GetMyTickets, because the fetch reads userData.userid.
            userData = dBHelper.GetUserData();
            // GetMyTickets is async void, so the constructor returns before any tickets arrive,
            // and an exception rethrown inside it is not observed by this constructor's caller.
            GetMyTickets();
        }

        private async void GetMyTickets()
        {
            try
            {
                UserDialogs.Instance.ShowLoading(".....", MaskType.Clear);
                var myTicketsModel = await accountService.GetMyTickets(userData.userid);

                // A null result or a false status leaves the list view's current items unchanged.
                if (myTicketsModel != null && myTicketsModel.status)
                {
                    List<BookingBus> HistoryList = GetHistoryTrips(myTicketsModel);

                    TravelingBusListView.ItemsSource = null;
                    TravelingBusListView.ItemsSource = HistoryList;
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

        /// <summary>
        /// A row with an unparseable booking_date or a null trip_route is skipped; any other
        /// exception while mapping discards every row and returns an empty list.
        /// </summary>
        private List<BookingBus> GetHistoryTrips(MyTicketsModel myTicketsModel)
        {
            try
            {
                var historyTrips = new List<BookingBus>();
                // An empty data collection yields an empty list. A null collection throws here,
                // and the catch below turns that into an empty list too.
                if (myTicketsModel.data.Count != 0)
                {
                    foreach (Datum item in myTicketsModel.data)
                    {
                        var historyTrip = new BookingBus();
                        // For example, a booking_date of "2023-05-14 15:30:00" parses, while an
                        // empty or malformed value makes TryParse fail and drops that ticket.
                        if (!DateTime.TryParse(item.booking_date, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime bookingDate) || item.trip_route == null)
                        {
                            continue;
                        }

                        // booking_date supplies both the date header and the departure time, e.g.
                        // "dddd, dd MMMM yyyy" and "hh:mm tt". The server writes it in the
                        // invariant culture.
                        historyTrip.Date = bookingDate.ToString("dddd, dd MMMM yyyy");
                        historyTrip.OnlyDate = bookingDate;
                        // OnlyDate and OnlyTime both receive the full DateTime, so any date-only
                        // or time-only view must come from how they are bound or formatted.
                        historyTrip.OnlyTime = bookingDate;
                        historyTrip.DepTime = bookingDate.ToString("hh:mm tt");
                        historyTrip.Fare = item.price;
                        historyTrip.TotalFare = item.total_fare;
                        historyTrip.Seates = item.seat_number;
                        historyTrip.TotalSeates = item.total_seat;
                        historyTrip.PNR = item.pnr;
                        // FromCity is filled from the route's name, not from a separate origin
                        // field.
                        historyTrip.FromCity = item.trip_route.name;
                        historyTrip.SeatesStatus = GetSeatesStatus(item.seat_status);
                        historyTrip.PaymentStatus = GetPaymentStatus(item.payment_status);

                        historyTrips.Add(historyTrip);
                    }
                    return historyTrips;
                }
                else
                {
                    return historyTrips;
                }

            }
            catch (Exception)
            {
                return new List<BookingBus>();
            }
        }

        /// <summary>
        /// Maps the server's payment code to a label. Codes "0" to "4" give Pending, Process,
        /// Confirm, Refund and Cancel, while a null or unknown value such as "7" falls to the
        /// default and also reads Pending.
        /// </summary>
        private string GetPaymentStatus(string status)
        {
            string sts = "";
            switch (status)
            {
                case "0":
                    sts = "Pending";
                    break;
                case "1":
                    sts = "Process";
                    break;
                case "2":
                    sts = "Confirm";
                    break;
                case "3":
                    sts = "Refund";
                    break;
                case "4":
                    sts = "Cancel";
                    break;
                default:
                    sts = "Pending";
                    break;
            }
            return sts;
        }

        /// <summary>
        /// Only "1" yields Reserved. Every other value, including null, reads Un-Reserved.
        /// </summary>
        private string GetSeatesStatus(string seatstatus)
        {
            string seatsts = "";
            switch (seatstatus)
            {
                case "0":
                    seatsts = "Un-Reserved";
                    break;
                case "1":
                    seatsts = "Reserved";
                    break;
                default:
                    seatsts = "Un-Reserved";
                    break;
            }
            return seatsts;
        }
    }
}
