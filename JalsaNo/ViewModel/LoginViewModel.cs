/*
 * Wraps AccountService.Login for the login screen and turns any exception into a null result, so
 * callers check for null instead of catching.
 */
using System;
using System.Threading.Tasks;
using JalsaNo.Model;
using JalsaNo.Model.Login;
using JalsaNo.Services;
using JalsaNo.ViewModel.Basic;

namespace JalsaNo.ViewModel
{
    public class LoginViewModel : BasicViewModal
    {
        AccountService accountService;
        public LoginViewModel()
        {
            accountService = new AccountService();
        }
        public async Task<ResponseLoginModel> LoginAsync(LoginModel LoginModel, string loadingMessage = default(string))
        {
            try
            {
                return await accountService.Login(LoginModel);
            }
            catch
            {
                // A null return covers every kind of failure, so callers can't tell which error
                // occurred.
                return null;
            }
        }
    }
}
