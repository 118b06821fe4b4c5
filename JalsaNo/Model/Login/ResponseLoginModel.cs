/*
 * Shape of the reply that both Login and UpdateUser parse: a bool status, a msg text, and data
 * holding the user's account record. Newtonsoft.Json fills it. JsonProperty maps the lower-case
 * keys to the PascalCase properties of the wrapper, while the record's properties carry the keys'
 * own names.
 */
using Newtonsoft.Json;

namespace JalsaNo.Model.Login
{
    public class ResponseLoginModel
    {
        [JsonProperty("status")]
        public bool Status { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("data")]
        public ResponseLogin Data { get; set; }
    }

    /// <summary>
    /// Fields typed object take whatever JSON token arrives, null included, so check the token
    /// before casting. id, balance and status are declared as strings here, unlike Status on the
    /// wrapper, which is a bool; convert them before comparing or doing arithmetic.
    /// </summary>
    public class ResponseLogin
    {
        public string id { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string cnic { get; set; }
        public object image { get; set; }
        public string password { get; set; }
        public object verification_code { get; set; }
        public object sms_code { get; set; }
        public string phone_verify { get; set; }
        public string email_verify { get; set; }
        public object email_time { get; set; }
        public object phone_time { get; set; }
        public string refer { get; set; }
        public string level { get; set; }
        public object reference { get; set; }
        public string balance { get; set; }
        public string status { get; set; }
        public object login_time { get; set; }
        public object address { get; set; }
        public object city { get; set; }
        public object zip_code { get; set; }
        public object country { get; set; }
        public object provider { get; set; }
        public object provider_id { get; set; }
        public string doc_verify { get; set; }
        public string tauth { get; set; }
        public string tfver { get; set; }
        public object secretcode { get; set; }
        public object remember_token { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
    }
}
