/*
 * Sign-up request and reply. SignUpModel is posted as JSON to register, and the reply parses into
 * ResponseSignUpModel, which wraps a SignUpResponse. Unlike the login record, this reply's status
 * and id are ints, and it carries no password.
 */
namespace JalsaNo.Model.SignUp
{
    public class SignUpModel
    {
        public string fname { get; set; }
        public string lname { get; set; }
        public string phone { get; set; }
        public string cnic { get; set; }
        public string password { get; set; }
        public string email { get; set; }
    }

    public class ResponseSignUpModel
    {
        public bool status { get; set; }
        public SignUpResponse data { get; set; }
        public string msg { get; set; }
    }

    public class SignUpResponse
    {
        public string fname { get; set; }
        public string lname  { get; set; }
        public string username { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string cnic { get; set; }
        public int status { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
        public int id { get; set; }
    }
}
