/*
 * Holds one phone number string for the forgot-password views.
 */
namespace JalsaNo.Views.ForgotPassword
{
    public class forgotPasswordModel
    {
        public string phone { get; set; }
    }
}
