namespace JalsaNo.Services
{
    /// <summary>
    /// Supplies the endpoint URLs. Both roots can be set per instance.
    /// </summary>
    public class BaseSevice
    {
        public string SigninBaseURL { get; set; } = "https://booking.transit.example/api/login";
        public string BaseURL { get; set; } = "https://booking.transit.example/api/";

        public BaseSevice()
        {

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
