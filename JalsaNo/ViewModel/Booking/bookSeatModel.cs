/*
 * Carries a seat booking as flat fields, mostly strings, with only trip_assign_id_no an int. Its
 * trip and booking fields match names in BookingBusListModel, and it adds gender, payment method
 * and contact details that exist only here.
 */
namespace JalsaNo.ViewModel.Booking
{
    public class bookSeatModel
    {
        public int trip_assign_id_no { get; set; }
        public string trip_route_id { get; set; }
        public string fleet_registration_id { get; set; }
        public string fleet_type_id { get; set; }
        public string id_no { get; set; }
        public string user_id { get; set; }
        public string boarding { get; set; }
        public string total_seat { get; set; }
        public string seat_number { get; set; }
        public string price { get; set; }
        public string total_fare { get; set; }
        public string booking_date { get; set; }
        public string gender { get; set; }
        public string payment_method { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string cnic { get; set; }
    }
}
