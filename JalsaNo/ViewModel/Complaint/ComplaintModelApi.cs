/*
 * Holds the four enquiry fields that ComplaintData echoes back, without id, ip or timestamps.
 */
namespace JalsaNo.ViewModel.Complaint
{
    public class ComplaintModelApi
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string enquiry { get; set; }
    }
}
