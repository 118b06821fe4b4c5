/*
 * Passes a SignUpModel to AccountService.SignUpAsync and returns its response. Unlike
 * LoginViewModel, failures reach the caller as exceptions rather than as null.
 */
using System;
using System.Threading.Tasks;
using JalsaNo.Model.SignUp;
using JalsaNo.Services;
using JalsaNo.ViewModel.Basic;

namespace JalsaNo.ViewModel.SignUp
{
    public class SignUpViewModel : BasicViewModal
    {
        AccountService accountService;

        public SignUpViewModel()
        {
            accountService = new AccountService();
        }
        public async Task<ResponseSignUpModel> Post(SignUpModel signUpModel, string loadingMessage = default(string))
        {
            try
            {
                return await accountService.SignUpAsync(signUpModel);
            }
            catch
            {
                // A bare throw rethrows the same exception with its stack trace intact.
                throw;
            }
        }
    }
}
