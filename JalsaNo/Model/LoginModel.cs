/*
 * Login request body: phone and password go out as JSON keys to the login URL.
 */
namespace JalsaNo.Model
{
    public class LoginModel
    {
        public string phone { get; set; }
        public string password { get; set; }
    }
}
