/*
 * Empty class with only a parameterless constructor and no state.
 */
namespace JalsaNo.ViewModel.ForgotPassword
{
    public class ForgotPasswordViewModal
    {
        public ForgotPasswordViewModal()
        {
        }
        

    }
}
