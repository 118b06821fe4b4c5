/*
 * Drives the app end to end against the booking server. Most tests start a phone through Taps and
 * act through its numbered controls, menu and alerts, then check the screen and, through
 * AccountService or DBHelper, what the server and local store hold. Tests that need an account
 * make one with a fresh phone number, so they don't rely on each other's data. Each alert is
 * answered with OK before the next tap.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using JalsaNo.Database;
using JalsaNo.Model;
using JalsaNo.Model.Booking;
using JalsaNo.Services;
using JalsaNo.ViewModel.Booking;
using JalsaNo.Views.Booking;
using JalsaNo.Views.Login;
using Xamarin.Forms;
using Xunit;

namespace JalsaNo.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, from new App() on the phone against the booking server.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Signs up on the server and clears the local user, so the phone opens on sign-in. A wrong
        /// password must bring the server's error. After OK the right password must reach AppShell
        /// and store the userid that sign-up returned.
        /// </summary>
        [Fact]
        public void SignIn()
        {
            string phoneNumber = Taps.NewPhoneNumber();
            string userid = Taps.SignUp(phoneNumber, "secret");
            Taps.ForgetUser();
            var phone = Taps.StartPhone();
            phone.Tap("entry Phone Number", phoneNumber);
            phone.Tap("entry Password", "wrong");
            phone.Tap("SIGN IN");
            Assert.Equal("Error: Wrong phone number or password", phone.LastAlert());
            phone.Input("OK");

            // Only the password is typed again. The phone number must still be in its entry for
            // this sign-in to pass.
            phone.Tap("entry Password", "secret");
            phone.Tap("SIGN IN");
            Assert.IsType<AppShell>(phone.App.MainPage);
            Assert.Equal(userid, new DBHelper().GetUserData().userid);
        }

        /// <summary>
        /// Tapping the check box once turns Remember Me off, so it must start ticked. A second
        /// phone started on the same store must open AppShell only on the pass where it stayed
        /// ticked, and the login page on the other.
        /// </summary>
        [Fact]
        public void RememberMe()
        {
            string phoneNumber = Taps.NewPhoneNumber();
            Taps.SignUp(phoneNumber, "secret");
            foreach (bool ticked in new[] { true, false })
            {
                // Clearing the user on each pass keeps the first pass's remembered sign-in from
                // skipping the login page on the second.
                Taps.ForgetUser();
                var phone = Taps.StartPhone();
                phone.Tap("entry Phone Number", phoneNumber);
                phone.Tap("entry Password", "secret");
                if (!ticked)
                {
                    phone.Tap("check box");
                }
                phone.Tap("SIGN IN");

                var next = Taps.StartPhone();
                Assert.Equal(ticked, next.App.MainPage is AppShell);
                Assert.Equal(!ticked, next.CurrentPage is LoginPage);
            }
        }

        /// <summary>
        /// A mismatched confirm password must bring a local alert. The matching retry must show one
        /// toast, open AppShell and store the new phone locally. A second registration with the
        /// same phone must bring the server's duplicate error.
        /// </summary>
        [Fact]
        public void Register()
        {
            Taps.ForgetUser();
            string phoneNumber = Taps.NewPhoneNumber();
            var phone = Taps.StartPhone();
            phone.Tap("Register");
            phone.Tap("entry First Name", "Sara");
            phone.Tap("entry Last Name", "Malik");
            phone.Tap("entry CNIC", "35201");
            phone.Tap("entry Phone Number", phoneNumber);
            phone.Tap("entry Email", "sara@example.com");
            phone.Tap("entry Password", "pw1");
            phone.Tap("entry Confirm Password", "pw2");
            phone.Tap("button Register");
            Assert.Equal("alert..!: Password and Confirm password not match", phone.LastAlert());
            phone.Input("OK");

            phone.Tap("entry Confirm Password", "pw1");
            phone.Tap("button Register");
            Assert.Single(phone.Dialogs.Toasts);
            Assert.IsType<AppShell>(phone.App.MainPage);
            Assert.Equal(phoneNumber, new DBHelper().GetUserData().phone);

            Taps.ForgetUser();
            phone = Taps.StartPhone();
            phone.Tap("Register");
            // The CNIC and email differ from the first registration, so the phone number is the
            // only field that can clash.
            foreach (var (field, value) in new[] { ("First Name", "Sara"), ("Last Name", "Malik"), ("CNIC", "1"), ("Phone Number", phoneNumber), ("Email", "s@example.com"), ("Password", "x"), ("Confirm Password", "x") })
            {
                phone.Tap("entry " + field, value);
            }
            phone.Tap("button Register");
            Assert.Equal("Error: The phone " + phoneNumber + " is already registered", phone.LastAlert());
        }

        /// <summary>
        /// After a reset, logging in with the old password must give no Data; this is checked while
        /// the alert is still open. A number with no account must then bring the server's error.
        /// </summary>
        [Fact]
        public void ForgotPassword()
        {
            string phoneNumber = Taps.NewPhoneNumber();
            Taps.SignUp(phoneNumber, "secret");
            Taps.ForgetUser();
            var phone = Taps.StartPhone();
            phone.Tap("Forgot your Password?");
            phone.Tap("entry Phone Number", phoneNumber);
            phone.Tap("SUBMIT");
            Assert.Equal("Sent: Your password is sent to your phone", phone.LastAlert());
            Assert.Null(new AccountService().Login(new LoginModel { phone = phoneNumber, password = "secret" }).Result.Data);
            phone.Input("OK");

            // Typed into the same page after the first alert is answered.
            phone.Tap("entry Phone Number", "03999999999");
            phone.Tap("SUBMIT");
            Assert.Equal("Error: No account has the phone 03999999999", phone.LastAlert());
        }

        [Fact]
        public void Home()
        {
            // SignedInUser leaves a stored user, so the phone opens at home rather than on
            // sign-in.
            Taps.SignedInUser();
            var phone = Taps.StartPhone();
            // Six tappable tiles are expected on home. Locations must hold the four terminals in
            // this order once the app has started.
            Assert.Equal(6, phone.Screen.Controls.Count(c => c.Text.StartsWith("tap: ")));
            Assert.Equal(new[] { "Lahore", "Islamabad", "Multan", "Faisalabad" }, SystemSettings.Locations.Select(l => l.name));
        }

        /// <summary>
        /// Searching with no departure picked must alert. With both terminals picked the list must
        /// show three rows, each ending at the arrival terminal.
        /// </summary>
        [Fact]
        public void SearchBuses()
        {
            Taps.SignedInUser();
            var phone = Taps.StartPhone();
            phone.Tap("Book Seats");
            phone.Tap("SEARCH");
            Assert.Equal("alert...!: Please select departure location", phone.LastAlert());
            phone.Input("OK");

            phone.Tap("Select Departure Terminal", "Lahore");
            phone.Tap("Select Arrival Terminal", "Islamabad");
            phone.Tap("SEARCH");
            Assert.Equal(3, phone.Screen.Controls.Count(c => c.Text.StartsWith("row")));
            // Screen draws a cell's contents four spaces in under its row, so these lines must
            // come from a row and not from the page.
            Assert.True(phone.Shows("    08:00 AM\n    800\n    40\n    4 hours\n"), phone.Screen.Text);
            var rows = ((ListView)phone.CurrentPage.FindByName("BookingBusListView")).ItemsSource.Cast<BookingBusListModel>();
            Assert.All(rows, row => Assert.Equal("Islamabad", row.end_point_name));

            // Trips the server no longer has: their seats come back as status false with no data.
            var gone = new AccountService().GetBusesAsync(DateTime.Today, "Lahore", "Islamabad").Result;
            // Each id moves far past the real ones; for example trip 7 becomes 100007. Tapping
            // such a row must bring the generic alert.
            gone.data.trips.ForEach(trip => trip.id += 100000);
            // The push runs inside Loop.Run so navigation and its continuations run on the phone's
            // UI loop. Show is asked for before the next tap so the new page's rows get numbers.
            phone.Loop.Run(() => phone.CurrentPage.Navigation.PushAsync(new BookingBusListPage(DateTime.Today, new Locations { name = "Islamabad" }, new Locations { name = "Lahore" }, gone)));
            phone.Show();
            phone.Tap("row 1");
            Assert.Equal("alert..!: Something went wrong please try agian", phone.LastAlert());
            phone.Input("OK");

            // A phone on the Thai Buddhist calendar still asks for today's Gregorian date.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                // Two backs leave the pushed page and the result list, returning to the search
                // page with its pickers still set. SEARCH then runs again under th-TH.
                phone.Input("back");
                phone.Input("back");
                phone.Tap("SEARCH");
                rows = ((ListView)phone.CurrentPage.FindByName("BookingBusListView")).ItemsSource.Cast<BookingBusListModel>();
                // Datestring must begin with today's date written in invariant culture, not in the
                // Buddhist era.
                Assert.StartsWith(DateTime.Today.ToString("yyyy-MM-dd ", CultureInfo.InvariantCulture), rows.First().Datestring);
            }
            finally
            {
                // Restoring in finally keeps a failing assert from leaving th-TH set for later
                // tests.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ChooseSeatsAndConfirmBooking()
        {
            // Seats 3 and 4 are picked on the second trip. A missing male count must be refused,
            // and then the booking must succeed and return to AppShell.
            string userid = Taps.SignedInUser();
            var phone = Taps.StartPhone();
            phone.Tap("Book Seats");
            phone.Tap("Select Departure Terminal", "Lahore");
            phone.Tap("Select Arrival Terminal", "Multan");
            phone.Tap("SEARCH");
            phone.Tap("row 2");
            // The trailing space keeps the text from also matching seats 30 to 39. A tappable seat
            // is named by its label, a space, then its image file.
            phone.Tap("tap: 3 ");
            phone.Tap("tap: 4 ");
            phone.Tap("Book Seates");
            phone.Tap("Confirm Booking");
            Assert.Equal("Alert..!: Please add no of male", phone.LastAlert());
            phone.Input("OK");

            phone.Tap("No of Male Seates", "2");
            phone.Tap("Confirm Booking");
            Assert.StartsWith("Thank you: Seats 3, 4 are booked, your PNR is PNR", phone.LastAlert());
            phone.Input("OK");
            Assert.IsType<AppShell>(phone.App.MainPage);

            phone.Tap("Book Seats");
            phone.Tap("Select Departure Terminal", "Lahore");
            phone.Tap("Select Arrival Terminal", "Multan");
            phone.Tap("SEARCH");
            phone.Tap("row 2");
            // A second visit must draw both booked seats with seat.png.
            Assert.True(phone.Shows("tap: 3 seat.png") && phone.Shows("tap: 4 seat.png"));
            phone.Tap("tap: 5 ");
            phone.Tap("Book Seates");
            phone.Tap("No of Male Seates", "1");
            // trips[1] is the trip behind row 2.
            var trip = new AccountService().GetBusesAsync(System.DateTime.Today, "Lahore", "Multan").Result.data.trips[1];
            // Seat 5 is booked on the server between choosing it and confirming. The phone's
            // confirm must then meet the server's already-booked error.
            new AccountService().Booking(new ViewModel.Booking.bookSeatModel { trip_assign_id_no = trip.id, user_id = userid, seat_number = "5, " }).Wait();
            phone.Tap("Confirm Booking");
            Assert.Equal("Error: Seat 5 is already booked", phone.LastAlert());
        }

        [Fact]
        public void MyTickets()
        {
            // The second argument of Book is the seat; the Refund test relies on this when it
            // checks seat 14.
            string userid = Taps.SignedInUser();
            string pnr = Taps.Book(userid, 11);
            var phone = Taps.StartPhone();
            phone.Tap("My Tickets");
            Assert.Equal("My Tickets", phone.CurrentPage.Title);
            // The ticket must be drawn as a QR code of the PNR, and the barcode stub's matrix for
            // it must be 300 by 300.
            Assert.True(phone.Shows("barcode QR_CODE \"" + pnr + "\" 300x300"), phone.Screen.Text);

            // On the Thai Buddhist calendar the server's Gregorian dates are still today's.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                // Leaving and reopening the page loads it again under th-TH, and the ticket must
                // still be listed.
                phone.Input("back");
                phone.Tap("My Tickets");
                Assert.True(phone.Shows(pnr), phone.Screen.Text);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TravelingHistory()
        {
            // Two bookings are made and the first is cancelled on the server. History must still
            // list both as rows and show Refund somewhere on the screen.
            string userid = Taps.SignedInUser();
            string first = Taps.Book(userid, 12);
            string second = Taps.Book(userid, 13);
            new AccountService().CancelTicket(new Views.Refund.CancelTicketModel { user_id = userid, pnr = first }).Wait();
            var phone = Taps.StartPhone();
            phone.Menu("Traveling History");
            Assert.Equal(2, phone.Screen.Controls.Count(c => c.Text.StartsWith("row")));
            Assert.True(phone.Shows(first) && phone.Shows(second) && phone.Shows("Refund"), phone.Screen.Text);
        }

        [Fact]
        public void Refund()
        {
            // The PNR comes from booking seat 14. The Islamabad to Faisalabad trip checked below
            // is the one Book is expected to use.
            string userid = Taps.SignedInUser();
            string pnr = Taps.Book(userid, 14);
            var phone = Taps.StartPhone();
            phone.Menu("Refund");
            phone.Tap("Submit");
            // An empty PNR must be ignored without any alert.
            Assert.Empty(phone.AlertsShown);

            phone.Tap("Enter Ticket PNR", "PNR999999");
            phone.Tap("Submit");
            Assert.Equal("Error: You have no booking with the PNR PNR999999", phone.LastAlert());
            phone.Input("OK");

            phone.Tap("Enter Ticket PNR", pnr);
            phone.Tap("Submit");
            // The refund keeps 80 percent: 1100 less 20 percent of 1100 (220) is 880.
            Assert.Equal("Change: Ticket " + pnr + " is cancelled: 880 of 1100 is refunded after the 20% deduction", phone.LastAlert());
            var trip = new AccountService().GetBusesAsync(System.DateTime.Today, "Islamabad", "Faisalabad").Result.data.trips[0];
            // Split gives exact items, so a seat such as 114 can't count as 14.
            Assert.DoesNotContain("14", new AccountService().GetSeates(trip.id).Result.data.booked_seats.Split(','));
        }

        [Fact]
        public void EditProfile()
        {
            // The profile must show the stored names. Clearing First Name must be refused locally.
            // A new name must reach DBHelper and appear when Profile is opened again from the
            // menu.
            Taps.SignedInUser();
            var phone = Taps.StartPhone();
            phone.Menu("Profile");
            // Each label is its own line, so a caption is directly followed by its value.
            Assert.True(phone.Shows("First Name\nAli\nLast Name\nKhan\n"), phone.Screen.Text);
            phone.Tap("Eidt Profile");
            phone.Tap("entry First Name", "");
            phone.Tap("EDIT");
            Assert.Equal("alert..!: Please input all data", phone.LastAlert());
            phone.Input("OK");

            phone.Tap("entry First Name", "Zain");
            phone.Tap("EDIT");
            Assert.Equal("Zain", new DBHelper().GetUserData().fname);
            phone.Menu("Profile");
            Assert.True(phone.Shows("First Name\nZain\n"), phone.Screen.Text);
        }

        [Fact]
        public void ChangePassword()
        {
            // With every field empty, Change must show no alert. Typing only into Confirm new
            // Password must be enough for the server to accept the change, and the new password
            // must then log in.
            Taps.SignedInUser();
            string phoneNumber = new DBHelper().GetUserData().phone;
            var phone = Taps.StartPhone();
            phone.Menu("Profile");
            phone.Tap("Change Password");
            phone.Tap("button Change");
            Assert.Empty(phone.AlertsShown);

            phone.Tap("Confirm new Password", "n3w");
            phone.Tap("button Change");
            Assert.Equal("Change: Your password is changed successfully", phone.LastAlert());
            Assert.True(new AccountService().Login(new LoginModel { phone = phoneNumber, password = "n3w" }).Result.Status);
        }

        [Fact]
        public void Complaint()
        {
            // An email without complaint text must be refused with an alert. With the editor
            // filled, the enquiry must be accepted.
            Taps.SignedInUser();
            var phone = Taps.StartPhone();
            phone.Menu("Complain");
            phone.Tap("entry Email", "ali@example.com");
            phone.Tap("SUBMIT");
            Assert.Equal("Alert..!: Please Fill Data", phone.LastAlert());
            phone.Input("OK");

            phone.Tap("editor Complaint Text", "The bus was late.");
            phone.Tap("SUBMIT");
            Assert.Equal("Thank you: Your enquiry has been sent successfully", phone.LastAlert());
        }

        [Fact]
        public void ApiClientPostReturnsTheBodyOrTheErrorAndItsBody()
        {
            // PostAsync returns a string synchronously: the body on success, or the WebException
            // message, a space and the error body on failure. The second call must get a 400 whose
            // JSON body ends with the server's msg.
            string phoneNumber = Taps.NewPhoneNumber();
            Taps.SignUp(phoneNumber, "secret");
            string body = ApiClient.PostAsync(Taps.Api + "login", "POST", "{\"phone\":\"" + phoneNumber + "\",\"password\":\"secret\"}");
            Assert.Contains("\"phone\":\"" + phoneNumber + "\"", body);

            string error = ApiClient.PostAsync(Taps.Api + "login", "POST", "not json");
            Assert.StartsWith("The remote server returned an error: (400) Bad Request. {", error);
            Assert.EndsWith("\"msg\":\"The body is not JSON\"}", error);
        }
    }
}
