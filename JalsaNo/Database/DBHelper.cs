/*
 * Opens the app's SQLite database file each time a DBHelper is built, creating the UserData and
 * UserSettings tables if they are absent. For each table it offers reading the first row,
 * inserting a row and deleting every row. Callers keep a single current record by deleting all
 * rows before they insert, and App reads the settings row at start-up to decide whether to skip
 * sign-in.
 */
using System;
using System.IO;
using System.Linq;
using SQLite;

namespace JalsaNo.Database
{
    /// <summary>
    /// The signed-in user and the settings, kept in one SQLite file under the user's local
    /// application data folder. The pages clear a table before adding, so each holds one row.
    /// </summary>
    public class DBHelper
    {
        private readonly SQLiteConnection connection;

        public DBHelper()
        {
            // SpecialFolderOption.Create makes the folder when it doesn't exist yet, so the
            // connection can open or create the file inside it.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            connection = new SQLiteConnection(Path.Combine(folder, "JalsaNo.db3"));
            connection.CreateTable<UserData>();
            connection.CreateTable<UserSettings>();
        }

        public UserData GetUserData()
        {
            // Null when no user is stored. With several rows it returns whichever row the query
            // yields first, which is why callers clear the table before adding.
            return connection.Table<UserData>().FirstOrDefault();
        }

        public void AddUser(UserData userData)
        {
            connection.Insert(userData);
        }

        public void DeleteAllUserData()
        {
            connection.DeleteAll<UserData>();
        }

        public UserSettings GetSettings()
        {
            // Null on an empty table, and App treats that the same as Remember me being off.
            return connection.Table<UserSettings>().FirstOrDefault();
        }

        public void AddSetting(UserSettings settings)
        {
            connection.Insert(settings);
        }

        public void DeleteAllSettings()
        {
            connection.DeleteAll<UserSettings>();
        }
    }

    public class UserData
    {
        public string Msg { get; set; }
        public bool Status { get; set; }
        public string userid { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string username { get; set; }
        public string phone { get; set; }
        public string cnic { get; set; }
        public string email { get; set; }
    }

    public class UserSettings
    {
        public bool RememberMe { get; set; }
    }
}
