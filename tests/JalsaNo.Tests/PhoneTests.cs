/*
 * Tests the app's screens through a simulated phone, without the booking server, by tapping
 * controls found by their text and reading the alerts they show. Each test first sets the stored
 * user and settings with Taps.ForgetUser or Taps.RememberUser, then calls StartPhone. Start reads
 * that stored state to choose between the login page and AppShell, so the order of these two calls
 * matters. The tests share the database, Connectivity and Application.Current, so they run one at
 * a time.
 */
using System.Collections.Generic;
using System.Linq;
using JalsaNo.CustomControl.CustomView;
using JalsaNo.Database;
using JalsaNo.Model.Booking;
using JalsaNo.ViewModel.Booking;
using JalsaNo.Views.Booking;
using JalsaNo.Views.BusSeats;
using JalsaNo.Views.Login;
using Xamarin.Essentials;
using Xunit;

namespace JalsaNo.Tests
{
    /// <summary>
    /// Jobs that need the phone stand-in but not the booking server.
    /// </summary>
    public class PhoneTests
    {
        [Fact]
        public void StartOpensLoginUnlessRememberMeIsStored()
        {
            Taps.ForgetUser();
            var phone = Taps.StartPhone();
            Assert.IsType<CustomNavigationPage>(phone.App.MainPage);
            Assert.IsType<LoginPage>(phone.CurrentPage);

            // RememberUser calls ForgetUser first, so each call replaces the stored user and
            // setting rather than adding a second pair.
            Taps.RememberUser("7", rememberMe: true);
            Assert.IsType<AppShell>(Taps.StartPhone().App.MainPage);

            // A stored user whose RememberMe is false still starts on the login page.
            Taps.RememberUser("7", rememberMe: false);
            Assert.IsType<LoginPage>(Taps.StartPhone().CurrentPage);
        }

        [Fact]
        public void LogOutAsksAndOnlyYesClearsTheSession()
        {
            Taps.RememberUser("7");
            var phone = Taps.StartPhone();
            phone.Menu("Log Out");
            // Alerts are recorded as "title: message", and Input answers an open alert by its
            // button text.
            Assert.Equal("Logout: Would you like to logout", phone.LastAlert());
            phone.Input("No");
            Assert.IsType<AppShell>(phone.App.MainPage);
            // A fresh DBHelper reads the same database file, so this checks that answering No kept
            // the stored user.
            Assert.NotNull(new DBHelper().GetUserData());

            phone.Menu("Log Out");
            phone.Input("Yes");
            Assert.IsType<LoginPage>(phone.CurrentPage);
            Assert.Null(new DBHelper().GetUserData());
            Assert.Null(new DBHelper().GetSettings());
        }

        [Fact]
        public void SignInChecksTheFieldsAndTheConnection()
        {
            Taps.ForgetUser();
            var phone = Taps.StartPhone();
            // Giving text makes Tap type it into the first control whose text holds these words.
            phone.Tap("entry Phone Number", "03001234567");
            phone.Tap("SIGN IN");
            // The password is still empty, so the required-field check fires before any
            // connectivity check.
            Assert.Equal("alert..!: Please fill required data", phone.LastAlert());
            phone.Input("OK");

            // NetworkAccess is static, so the finally block restores Internet for the tests that
            // run after this one.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                phone.Tap("entry Password", "secret");
                phone.Tap("SIGN IN");
                Assert.Equal("alert..!: Please check your internet connection", phone.LastAlert());
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void SeatGridSelectsUpToFiveFreeSeats()
        {
            Taps.RememberUser("7");
            var phone = Taps.StartPhone();
            var search = new BookingModel { data = new BookingData { trips = new List<Trip>(), type = "Air Conditioned" } };
            var list = new BookingBusListPage(System.DateTime.Today, new Locations { name = "Lahore" }, new Locations { name = "Multan" }, search);
            List<SeatModel> seats = list.GetSeatesModel("3, 4", "1,2,3,4,5,6,7,8,9,10");
            // The push runs on the phone's loop, and Show refreshes Screen so the seat controls
            // can be found.
            phone.Loop.Run(() => phone.App.MainPage.Navigation.PushAsync(new BusSeatsPage(seats, new BookingBusListModel(), search)));
            phone.Show();

            phone.Tap("Book Seates");
            Assert.Equal("Alert..: Please select atleast one seat", phone.LastAlert());
            phone.Input("OK");

            // Seat 3 is reserved, so the tap leaves its icon as seat.png.
            phone.Tap("tap: 3 ");
            Assert.Contains(phone.Screen.Controls, c => c.Text == "tap: 3 seat.png");
            phone.Tap("tap: 1 ");
            // The second tap on seat 1 deselects it, so its icon goes back to seat_outline.png.
            phone.Tap("tap: 1 ");
            Assert.Contains(phone.Screen.Controls, c => c.Text == "tap: 1 seat_outline.png");
            foreach (string seat in new[] { "1", "2", "5", "6", "7" })
            {
                phone.Tap("tap: " + seat + " ");
            }
            Assert.Equal(5, seats.Count(s => s.SeatStatus == SeatStatus.MALE));
            // This is a sixth selection, so it is refused with an alert and seat 8 stays
            // AVAILABLE.
            phone.Tap("tap: 8 ");
            Assert.Equal("ALert!: sorry you can't reserve seats more than 5 in single attempt.", phone.LastAlert());
            Assert.Equal(SeatStatus.AVAILABLE, seats.Single(s => s.SeatNo == 8).SeatStatus);
            Assert.Equal(SeatStatus.RESERVED, seats.Single(s => s.SeatNo == 3).SeatStatus);
        }

        [Fact]
        public void ContactUsIconsOpenTheirLinks()
        {
            Taps.RememberUser("7");
            var phone = Taps.StartPhone();
            // Menu finds the flyout item by its title and sends its 1-based position.
            phone.Menu("Contact Us");
            phone.Tap("facebook.png");
            // Single also checks that exactly one link was opened.
            Assert.Equal("https://www.facebook.com/samplecoachlines/", phone.OpenedLinks.Single().ToString());
        }
    
        [Fact]
        public void FindUsShowsTheMap()
        {
            Taps.RememberUser("7");
            var phone = Taps.StartPhone();
            phone.Menu("Find Us");
            // The second argument prints the screen text if the map is missing.
            Assert.True(phone.Shows("web view https://maps.google.com/maps?q=sample%20office%20location"), phone.Screen.Text);
        }

        [Fact]
        public void AboutUsAndTermsOpenFromTheFlyout()
        {
            Taps.RememberUser("7");
            var phone = Taps.StartPhone();
            phone.Menu("About Us");
            Assert.True(phone.Shows("Ceo Message"));
            phone.Menu("Terms and Conditions");
            Assert.True(phone.Shows("Welcome to Terms and Conditions!"));
        }
    }
}
