/*
 * Holds a flat record of account fields (verification flags, balance, level, address, provider and
 * timestamps) as settable properties, with no behaviour of its own.
 */
namespace JalsaNo
{
    /// <summary>
    /// Every property starts as an empty string, so a new instance reads "" rather than null for
    /// any field that is never assigned.
    /// </summary>
    public class ResponseStaticLogin
    {
        /// <summary>
        /// Properties typed object accept a value of any type once assigned, but until then they
        /// still hold the string "", so check the runtime type before casting.
        /// </summary>
        public object image { get; set; } = "";
        public string password { get; set; } = "";
        public object verification_code { get; set; } = "";
        public object sms_code { get; set; } = "";
        public string phone_verify { get; set; } = "";
        public string email_verify { get; set; } = "";
        public object email_time { get; set; } = "";
        public object phone_time { get; set; } = "";
        public string refer { get; set; } = "";
        public string level { get; set; } = "";
        public object reference { get; set; } = "";
        public string balance { get; set; } = "";
        public string status { get; set; } = "";
        public object login_time { get; set; } = "";
        public object address { get; set; } = "";
        public object city { get; set; } = "";
        public object zip_code { get; set; } = "";
        public object country { get; set; } = "";
        public object provider { get; set; } = "";
        public object provider_id { get; set; } = "";
        public string doc_verify { get; set; } = "";
        public string tauth { get; set; } = "";
        public string tfver { get; set; } = "";
        public object secretcode { get; set; } = "";
        public object remember_token { get; set; } = "";
        public string created_at { get; set; } = "";
        public string updated_at { get; set; } = "";
    }
}
