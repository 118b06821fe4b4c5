/*
 * Pairs a status and message with a nested ComplaintData record that echoes the submitted enquiry,
 * plus an id, an ip and timestamps kept as strings.
 */
namespace JalsaNo.ViewModel.Complaint
{
    public class ComplaintModel
    {
        public bool status { get; set; }
        public ComplaintData data { get; set; }
        public string msg { get; set; }
    }

    public class ComplaintData
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string enquiry { get; set; }
        public string ip { get; set; }
        public string updated_at { get; set; }
        public string created_at { get; set; }
        public int id { get; set; }
    }

}
