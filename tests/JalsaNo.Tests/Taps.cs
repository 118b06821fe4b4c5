using System.IO;
using System.Linq;
using JalsaNo.Database;

namespace JalsaNo.Tests
{
    /// <summary>
    /// Drives the phone stand-in the way a user does: by what the controls say, not their numbers.
    /// </summary>
    static class Taps
    {
        public static Phone.Phone StartPhone()
        {
            var phone = new Phone.Phone(TextWriter.Null);
            phone.Start();
            return phone;
        }

        public static void ForgetUser()
        {
            var db = new DBHelper();
            db.DeleteAllUserData();
            db.DeleteAllSettings();
        }

        public static void RememberUser(string userid, bool rememberMe = true)
        {
            ForgetUser();
            var db = new DBHelper();
            db.AddUser(new UserData { userid = userid, fname = "Ali", lname = "Khan", phone = "03001234567", cnic = "35202" });
            db.AddSetting(new UserSettings { RememberMe = rememberMe });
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
    }
}
