using System;
using System.IO;
using System.Linq;
using System.Threading;
using JalsaNo.Database;
using JalsaNo.Model.SignUp;
using JalsaNo.Services;
using JalsaNo.ViewModel.Booking;

namespace JalsaNo.Tests
{
    /// <summary>
    /// Drives the phone stand-in the way a user does, by what the controls say, against the booking
    /// server stand-in on a free loopback port.
    /// </summary>
    static class Taps
    {
        static int phones;

        static readonly Lazy<string> server = new Lazy<string>(() =>
        {
            var app = BookingServer.BookingServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            app.StartAsync().GetAwaiter().GetResult();
            string api = app.Urls.First() + "/api/";
            Environment.SetEnvironmentVariable("JALSANO_API", api);
            return api;
        });

        public static string Api => server.Value;

        public static Phone.Phone StartPhone()
        {
            _ = server.Value;
            var phone = new Phone.Phone(TextWriter.Null);
            phone.Start();
            return phone;
        }

        public static string NewPhoneNumber() => "0300" + Interlocked.Increment(ref phones).ToString("D7");

        /// <summary>
        /// Registers through the app's own service and returns the new user's id.
        /// </summary>
        public static string SignUp(string phone, string password = "secret")
        {
            _ = server.Value;
            var signUp = new SignUpModel { fname = "Ali", lname = "Khan", cnic = "35202", phone = phone, password = password, email = "ali@example.com" };
            return new AccountService().SignUpAsync(signUp).Result.data.id.ToString();
        }

        public static void ForgetUser()
        {
            var db = new DBHelper();
            db.DeleteAllUserData();
            db.DeleteAllSettings();
        }

        public static void RememberUser(string userid, string phone = "03000000000", bool rememberMe = true)
        {
            ForgetUser();
            var db = new DBHelper();
            db.AddUser(new UserData { userid = userid, fname = "Ali", lname = "Khan", phone = phone, cnic = "35202" });
            db.AddSetting(new UserSettings { RememberMe = rememberMe });
        }

        /// <summary>
        /// A new user, registered on the server and remembered on the phone.
        /// </summary>
        public static string SignedInUser()
        {
            string phone = NewPhoneNumber();
            string userid = SignUp(phone);
            RememberUser(userid, phone);
            return userid;
        }

        /// <summary>
        /// Books a seat on today's first Islamabad to Faisalabad bus through the app's own service.
        /// </summary>
        public static string Book(string userid, int seat)
        {
            var service = new AccountService();
            var trip = service.GetBusesAsync(DateTime.Today, "Islamabad", "Faisalabad").Result.data.trips[0];
            var booking = new bookSeatModel { trip_assign_id_no = trip.id, user_id = userid, seat_number = seat + ", ", total_seat = "1", price = trip.fare };
            return service.Booking(booking).Result.data;
        }

        /// <summary>
        /// Acts on the first control whose text holds these words: a tap, or typing when text is given.
        /// </summary>
        public static void Tap(this Phone.Phone phone, string words, string text = null)
        {
            var control = phone.Screen.Controls.First(c => c.Text.Contains(words));
            phone.Input(control.Number + (text == null ? "" : " " + text));
        }

        public static void Menu(this Phone.Phone phone, string title)
        {
            var shell = (Xamarin.Forms.IShellController)phone.App.MainPage;
            var items = shell.GenerateFlyoutGrouping().SelectMany(g => g).Cast<Xamarin.Forms.BaseShellItem>().ToList();
            phone.Input("menu " + (items.FindIndex(i => i.Title == title) + 1));
        }

        public static string LastAlert(this Phone.Phone phone) => phone.AlertsShown.LastOrDefault();

        public static bool Shows(this Phone.Phone phone, string words) => phone.Screen.Text.Contains(words);
    }
}
