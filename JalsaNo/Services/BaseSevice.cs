using System;

namespace JalsaNo.Services
{
    /// <summary>
    /// Supplies the endpoint URLs. Both roots can be set per instance; JALSANO_API, when set,
    /// replaces the booking service's root (for example http://127.0.0.1:5080/api/).
    /// </summary>
    public class BaseSevice
    {
        public string SigninBaseURL { get; set; } = "https://booking.transit.example/api/login";
        public string BaseURL { get; set; } = "https://booking.transit.example/api/";

        public BaseSevice()
        {
            string api = Environment.GetEnvironmentVariable("JALSANO_API");
            if (!string.IsNullOrEmpty(api))
            {
                BaseURL = api;
                SigninBaseURL = api + "login";
            }
        }


        /// <summary>
        /// BaseURL ends in a slash, so "search" yields .../api/search.
        /// </summary>
        public string GetBaseURL(string controller)
        {
            return BaseURL + controller;
        }

        public string GetBaseUrlForLogin()
        {
            return SigninBaseURL;
        }
    }
}
