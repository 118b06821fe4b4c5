/*
 * The home screen's code-behind. The constructor loads the stored user record from the local
 * database, builds the UI and starts fetching departure locations into the shared
 * SystemSettings.Locations. The tap handlers push the booking, history, refund and complaint
 * pages. The tickets handler fetches the user's tickets through the account service, turns each
 * into a BookingBus row, keeps those dated today or later and opens the tickets page with them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using JalsaNo.Database;
using JalsaNo.Model.MyTickets;
using JalsaNo.Services;
using JalsaNo.Views.Booking;
using JalsaNo.Views.Complaint;
using JalsaNo.Views.MyTickets;
using JalsaNo.Views.Refund;
using JalsaNo.Views.TravelingHistory;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalsaNo.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        AccountService accountService;
        UserData userData = new UserData();
        public HomePage()
        {
            accountService = new AccountService();           

            DBHelper dBHelper = new DBHelper();
            // Replaces the default instance set at the field; myTicketsFrameTapped later reads its
            // userid.
            userData = dBHelper.GetUserData();

            InitializeComponent();
            // GetLocationLists is async void and is not awaited, so the constructor returns before
            // the locations arrive. Code that reads SystemSettings.Locations right after this page
            // is built may run before the request finishes.
            GetLocationLists();
        }

        async void GetLocationLists()
        {
            try
            {
                // The mask goes up before the await, and the finally block hides it whether the
                // request succeeds or throws.
                UserDialogs.Instance.ShowLoading("Getting Departure Locations", MaskType.Black);
                SystemSettings.Locations =await accountService.GetLocations();                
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

        async void bookingFrameTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new BookingPage());
            }
            catch (Exception)
            {
                throw;
            }
        }

        async void historyFrameTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new TravelingHistoryPage());
            }
            catch (Exception)
            {
                throw;
            }
        }

        async void refundFrameTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new RefundPage());
            }
            catch (Exception)
            {
                throw;
            }
        }

        async void myTicketsFrameTapped(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading(".....",MaskType.Black);
                // Uses the userid loaded in the constructor.
                MyTicketsModel myTicketsModel = await accountService.GetMyTickets(userData.userid);
               // When the model is null or its status is false, nothing navigates. The finally
               // block still hides the mask, and the user stays on this page.
               if(myTicketsModel!=null && myTicketsModel.status==true)
                {
                  
                    List<BookingBus> myhistories = GetHistoryTrips(myTicketsModel);
                    //get only advance tickets
                    myhistories = myhistories.Where(x => x.OnlyDate >= DateTime.Now.Date).ToList();
                    await Navigation.PushAsync(new MyTicketsPage(myhistories));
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
      
        async void complaintFrameTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new ComplaintPage());
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Any exception inside this method, such as data being null, makes it return an empty
        /// list. That discards rows already built for earlier tickets.
        /// </summary>
        List<BookingBus> GetHistoryTrips(MyTicketsModel myTicketsModel)
        {
            try
            {
                List<BookingBus> myHistories = new List<BookingBus>();

                // Both branches return the same list, so empty data gives an empty list.
                if (myTicketsModel.data.Count != 0)
                {
                    foreach (var item in myTicketsModel.data)
                    {
                        BookingBus bookingBusItem = new BookingBus();
                        // A ticket whose date or route can't be read is skipped, so the others still
                        // show.
                        if (!DateTime.TryParse(item.booking_date, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime bookingDate) || item.trip_route == null)
                        {
                            continue;
                        }

                        // DateTime.ToString uses the current culture for day and month names.
                        // DepTime uses a 12-hour clock, so 14:30 becomes "02:30 PM".
                        bookingBusItem.Date = bookingDate.ToString("dddd, dd MMMM yyyy");
                        // OnlyDate keeps the full time of day. The filter in myTicketsFrameTapped
                        // compares it with midnight today, so a ticket at 08:00 today still passes
                        // when it is already 15:00.
                        bookingBusItem.OnlyDate = bookingDate;
                        bookingBusItem.OnlyTime = bookingDate;                       
                        bookingBusItem.DepTime = bookingDate.ToString("hh:mm tt");
                        bookingBusItem.Fare = item.price;
                        bookingBusItem.TotalFare = item.total_fare;
                        bookingBusItem.Seates = item.seat_number;
                        bookingBusItem.TotalSeates = item.total_seat;
                        bookingBusItem.PNR = item.pnr;
                        bookingBusItem.FromCity = item.trip_route.name;
                        bookingBusItem.SeatesStatus = GetSeatesStatus(item.seat_status);
                        bookingBusItem.PaymentStatus = GetPaymentStatus(item.payment_status);
                     
                        myHistories.Add(bookingBusItem);
                    }
                   return myHistories;
                }
                else
                {
                    return myHistories;
                }
            }
            catch (Exception)
            {
                return new List<BookingBus>();
            }
        }


        /// <summary>
        /// Turns payment codes "0" to "4" into labels. Any other value, including null, falls to
        /// the default and reads "Pending", the same as "0".
        /// </summary>
        string GetPaymentStatus(string status)
        {
            string strstatus = "";
            switch (status)
            {
                case "0":
                    strstatus = "Pending";
                    break;
                case "1":
                    strstatus = "Process";
                    break;
                case "2":
                    strstatus = "Confirm";
                    break;
                case "3":
                    strstatus = "Refund";
                    break;
                case "4":
                    strstatus = "Cancel";
                    break;
                default:
                    strstatus = "Pending";
                    break;
            }
            return strstatus;
        }
        /// <summary>
        /// Only "1" gives "Reserved". "0" and any other value, including null, give "Un-Reserved".
        /// </summary>
        string GetSeatesStatus(string seatstatus)
        {
            string strstatus = "";
            switch (seatstatus)
            {
                case "0":
                    strstatus = "Un-Reserved";
                    break;
                case "1":
                    strstatus = "Reserved";
                    break;
                default:
                    strstatus = "Un-Reserved";
                    break;
            }
            return strstatus;
        }


    }
}
