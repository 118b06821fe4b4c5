/*
 * Lists the trips from a booking search result and, when one is tapped, fetches that trip's seat
 * data and opens a seat-selection page. The constructor stores the chosen locations, date and
 * booking model and loads the stored user record. It then flattens each trip into a row model with
 * ConvertToBusList, which reads those stored fields, so they must be set first. Tapping a row
 * checks the network and asks the account service for the trip's seats. GetSeatesModel turns the
 * booked and full seat-number strings into per-seat states, and the seat page is pushed with the
 * list, the tapped row and the original booking model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.Services;
using JalsaNo.ViewModel.Booking;

namespace JalsaNo.Views.Booking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingBusListPage : ContentPage
    {
        AccountService accountService;
        List<BookingBusListModel> bookingBusList;
        JalsaNo.Model.Booking.Locations Arrivallocation;
        JalsaNo.Model.Booking.Locations DeppartureLocations;

        DateTime DateDep;
        string DateDepString;

        JalsaNo.Model.Booking.BookingModel BookingModelData;
        JalsaNo.Database.UserData userData = new Database.UserData();
        /// <summary>
        /// Assignments run in this order because ConvertToBusList, called near the end, reads
        /// DeppartureLocations, Arrivallocation, DateDep and userData from the fields.
        /// </summary>
        public BookingBusListPage(DateTime selectedDate, JalsaNo.Model.Booking.Locations arrivallocation, JalsaNo.Model.Booking.Locations deppartureLocations, JalsaNo.Model.Booking.BookingModel bookingModel)
        {
            InitializeComponent();
            var dbHelper = new Database.DBHelper();
            // Replaces the field initializer's instance; ConvertToBusList copies userid from it
            // into each trip row.
            userData = dbHelper.GetUserData();
            accountService = new AccountService();
            Arrivallocation = arrivallocation;
            DeppartureLocations = deppartureLocations;
            DateDep = selectedDate;
            // The "dddd, dd MMMM yyyy" format writes day and month names in the device's current
            // culture.
            DateDepString = selectedDate.ToString("dddd, dd MMMM yyyy");
            BookingModelData = bookingModel;
            arrivalLabel.Text = arrivallocation.name;
            depatureLabel.Text = deppartureLocations.name;
            dateLabel.Text = selectedDate.ToString("dddd, dd MMMM yyyy");
            bookingBusList = ConvertToBusList(bookingModel);
            BookingBusListView.ItemsSource = bookingBusList;

        }

        public List<BookingBusListModel> ConvertToBusList(JalsaNo.Model.Booking.BookingModel bookingModel)
        {
            List<BookingBusListModel> bookingModelSeates = new List<BookingBusListModel>();

            foreach (var item in bookingModel.data.trips)
            {
                // 12-hour clock with AM/PM, e.g. a 14:05 departure shows as "02:05 PM".
                // Convert.ToDateTime parses with the invariant culture, as the server writes dates,
                // and throws on text it cannot read.
                var startdate = Convert.ToDateTime(item.start_date, CultureInfo.InvariantCulture).ToString("hh:mm tt");
                // Keeps only the upper-case letters of the result's type text, so "Air
                // Conditioned" becomes "AC". The value depends only on bookingModel, so every row
                // gets the same bustype.
                string smallLettersTrims = new string((bookingModel.data.type.Where(c => Char.IsLetter(c) && Char.IsUpper(c)).ToArray()));
                BookingBusListModel BusModel = new BookingBusListModel();
                BusModel.BusFare = item.fare;
                BusModel.bustype = smallLettersTrims;
                BusModel.start_date = startdate;
                BusModel.end_date = Convert.ToDateTime(item.end_date, CultureInfo.InvariantCulture).ToString("hh:mm tt");
                BusModel.approximate_time = item.approximate_time;
                BusModel.comment = item.comment;
                BusModel.distance = item.distance;
                BusModel.end_point_name = item.end_point_name;
                BusModel.fleet_registration_id = item.fleet_registration_id;
                BusModel.id = item.id;
                BusModel.id_no = item.id_no;
                BusModel.name = item.name;
                BusModel.sold_ticket = item.sold_ticket;
                BusModel.start_point_name = item.start_point_name;
                BusModel.status = item.status;
                BusModel.stoppage = item.stoppage;
                BusModel.total_expense = item.total_expense;
                BusModel.total_fuel = item.total_fuel;
                BusModel.total_income = item.total_income;
                BusModel.trip_route_id = item.trip_route_id;
                BusModel.TotalSeats = item.fleet_registration.total_seat;
                BusModel.From = DeppartureLocations.name;
                BusModel.To = Arrivallocation.name;
                BusModel.DateDep = DateDep;
                // start_date above holds only the formatted time, so the unformatted server text
                // is kept here as well.
                BusModel.Datestring = item.start_date;
                BusModel.trip_route_id = item.trip_route_id;
                BusModel.fleet_type_id = item.fleet_registration.fleet_type_id;
                BusModel.user_id = userData.userid;
                // trip_assign_id_no receives the same trip id as id.
                BusModel.trip_assign_id_no = item.id;
                bookingModelSeates.Add(BusModel);
            }

            return bookingModelSeates;
        }

        /// <summary>
        /// Flow: network check, loading overlay, seat request, seat-list build, then navigation.
        /// Every failure path ends in an alert.
        /// </summary>
        private async void BookingBusListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // This return happens inside the try, so the finally block still calls HideLoading
                // even though no overlay was shown.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await DisplayAlert("alert..!", "Please check your internet connection", "OK");
                    return;
                }
                UserDialogs.Instance.ShowLoading("Loading", MaskType.Black);
                var itemtapped = e.Item as BookingBusListModel;
                // Any exception from here on, such as a reply with no seat data, ends in the same
                // alert.
                var seatesModel = await accountService.GetSeates(itemtapped.id);
                if (itemtapped != null)
                {
                    if (seatesModel == null)
                    {
                        await DisplayAlert("alert..!", "Something went wrong please try agian", "OK");
                        return;
                    }
                    var bookedSeates = seatesModel.data.booked_seats;
                    var allSeates = seatesModel.data.trip_assign.fleet_registration.seat_numbers;
                    var seatesList = GetSeatesModel(bookedSeates, allSeates);
                    // The seat page receives the seat states, the tapped row (route, fare, user,
                    // times) and the whole search result.
                    await Navigation.PushAsync(new Views.BusSeats.BusSeatsPage(seatesList, itemtapped, BookingModelData));
                }
            }
            catch (Exception)
            {
                await DisplayAlert("alert..!", "Something went wrong please try agian", "OK");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Seat strings are comma-separated numbers. The result keeps the order of the all string,
        /// and a booked number not in it is ignored. A null string throws on Trim, which the tap
        /// handler turns into its alert.
        /// </summary>
        public List<Views.BusSeats.SeatModel> GetSeatesModel(string booked, string all)
        {
            booked = booked.Trim();
            // Splitting on a null separator array splits on whitespace, and rejoining removes
            // every space, so " 1, 2 ,3 " becomes "1,2,3".
            booked = String.Join("", booked.Split(default(string[]), StringSplitOptions.RemoveEmptyEntries));
            // Empty pieces are dropped, so "1,,2," yields 1 and 2. An empty booked string gives no
            // numbers, which leaves every seat available. int.Parse throws on any non-numeric
            // piece.
            var arrayStrBooked = booked.Split(',').Where(x => !string.IsNullOrEmpty(x));
            int[] ArrBooked = Array.ConvertAll(arrayStrBooked.ToArray(), s => int.Parse(s));
            all = all.Trim();
            all = String.Join("", all.Split(default(string[]), StringSplitOptions.RemoveEmptyEntries));
            var arrayStrAll = all.Split(',').Where(x => !string.IsNullOrEmpty(x));
            int[] ArrAll = Array.ConvertAll(arrayStrAll.ToArray(), s => int.Parse(s));
            var seatesModel = new List<Views.BusSeats.SeatModel>();
            // An empty all string returns an empty list.
            if (ArrAll.Any())
            {
                for (int i = 0; i < ArrAll.Length; i++)
                {
                    var seatsModel = new Views.BusSeats.SeatModel();
                    seatsModel.SeatNo = ArrAll[i];
                    // Each lookup scans the booked array. Worked example: all "1,2,3" with booked
                    // "2" gives seat 1 AVAILABLE, seat 2 RESERVED and seat 3 AVAILABLE, with
                    // Reserved mirroring the status.
                    if (ArrBooked.Contains(ArrAll[i]))
                    {
                        seatsModel.SeatStatus = Views.BusSeats.SeatStatus.RESERVED;
                        seatsModel.Reserved = true;

                    }
                    else
                    {
                        seatsModel.SeatStatus = Views.BusSeats.SeatStatus.AVAILABLE;
                        seatsModel.Reserved = false;

                    }
                    seatesModel.Add(seatsModel);
                }
            }
            return seatesModel;
        }
    }
}
