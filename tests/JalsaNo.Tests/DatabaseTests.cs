/*
 * Checks the local store and an input behaviour without a phone or UI loop. The first test clears
 * and refills the user and settings tables twice, then reads them through a second DBHelper. Only
 * the last add must be visible there, and clearing again must make both reads give null. The
 * second test attaches NumericValidationBehavior to a bare Entry and sets Text directly.
 */
using JalsaNo.Behaivour;
using JalsaNo.Database;
using Xamarin.Forms;
using Xunit;

namespace JalsaNo.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void ClearThenAddKeepsOneUserAndOneSettingsRow()
        {
            var db = new DBHelper();
            db.DeleteAllUserData();
            db.AddUser(new UserData { userid = "1", fname = "Ali" });
            db.DeleteAllUserData();
            db.AddUser(new UserData { userid = "2", fname = "Sara" });
            db.DeleteAllSettings();
            db.AddSetting(new UserSettings { RememberMe = true });
            db.DeleteAllSettings();
            db.AddSetting(new UserSettings { RememberMe = false });

            var again = new DBHelper();
            Assert.Equal("Sara", again.GetUserData().fname);
            Assert.False(again.GetSettings().RememberMe);

            again.DeleteAllUserData();
            again.DeleteAllSettings();
            Assert.Null(again.GetUserData());
            Assert.Null(again.GetSettings());
        }

        [Fact]
        public void SeatCountEntryKeepsDigitsOnly()
        {
            var entry = new Entry();
            entry.Behaviors.Add(new NumericValidationBehavior());
            entry.Text = "12";
            // Starting from 12, setting 12a must end with the text 12 again. Empty text must then
            // be kept, not refused.
            entry.Text = "12a";
            Assert.Equal("12", entry.Text);
            entry.Text = "";
            Assert.Equal("", entry.Text);
        }
    }
}
