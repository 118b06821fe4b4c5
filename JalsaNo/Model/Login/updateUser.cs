/*
 * Request bodies that Newtonsoft.Json serializes, so each property name is sent as its JSON key.
 * AccountService posts UpdateUser to update_user.
 */
namespace JalsaNo.Model.Login
{
    public class UpdateUser
    {
        public string user_id { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string phone { get; set ; }
        public string cnic { get; set; }
    }

    public class UpdatePassword
    {
        public string user_id { get; set; }
        public string password { get; set; }
    }
}
