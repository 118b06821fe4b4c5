/*
 * Shape of the my_trips reply that GetMyTickets parses. MyTicketsModel wraps a status, a msg and a
 * list of Datum bookings. Each booking nests its TripRoute, with its StartPoint and EndPoint, and
 * its FleetRegistration. The classes only carry data, and Newtonsoft.Json fills them by matching
 * property names to JSON keys. StartPoint, EndPoint, TripRoute and FleetRegistration share names
 * with classes in JalsaNo.Model.Seates, so a file importing both namespaces must qualify them.
 */
using System.Collections.Generic;


namespace JalsaNo.Model.MyTickets
{
    /// <summary>
    /// StartPoint and EndPoint have the same members but are separate types, so one cannot be
    /// assigned to the other.
    /// </summary>
    public class StartPoint
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public object google_map { get; set; }
        public object image { get; set; }
        public string status { get; set; }
        public object deleted_at { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
    }

    public class EndPoint
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public object google_map { get; set; }
        public object image { get; set; }
        public string status { get; set; }
        public object deleted_at { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
    }

    /// <summary>
    /// Here stoppage is a single string, while the seat reply's Data carries stoppage as a list of
    /// strings.
    /// </summary>
    public class TripRoute
    {
        public int id { get; set; }
        public string name { get; set; }
        public StartPoint start_point { get; set; }
        public string start_point_name { get; set; }
        public EndPoint end_point { get; set; }
        public string end_point_name { get; set; }
        public string stoppage { get; set; }
        public string distance { get; set; }
        public string approximate_time { get; set; }
        public string status { get; set; }
        public object deleted_at { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
    }

    /// <summary>
    /// Seat counts and facility fields such as total_seat and lastseat arrive as strings, so parse
    /// them before doing arithmetic.
    /// </summary>
    public class FleetRegistration
    {
        public int id { get; set; }
        public string reg_no { get; set; }
        public string fleet_type_id { get; set; }
        public string engine_no { get; set; }
        public string model_no { get; set; }
        public string chasis_no { get; set; }
        public string layout { get; set; }
        public string total_seat { get; set; }
        public string lastseat { get; set; }
        public string seat_numbers { get; set; }
        public string fleet_facilities { get; set; }
        public string owner { get; set; }
        public string company { get; set; }
        public string ac_available { get; set; }
        public string status { get; set; }
        public object deleted_at { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
    }

    /// <summary>
    /// The booking's own id is an int, but the ids it references, such as trip_route_id and
    /// user_id, are strings. Money and seat counts such as price, total_fare and total_seat are
    /// strings too, so compare or sum them only after parsing.
    /// </summary>
    public class Datum
    {
        public int id { get; set; }
        public string trip_route_id { get; set; }
        public string fleet_registration_id { get; set; }
        public string trip_assign_id_no { get; set; }
        public string fleet_type_id { get; set; }
        public string user_id { get; set; }
        public string id_no { get; set; }
        public string pnr { get; set; }
        public string boarding { get; set; }
        public string price { get; set; }
        public string total_seat { get; set; }
        public string total_fare { get; set; }
        public string seat_number { get; set; }
        public string gender { get; set; }
        public object agent_id { get; set; }
        public string commission { get; set; }
        public string admin_get { get; set; }
        /// <summary>
        /// Members typed object, such as date and passenger_name, receive whatever token the reply
        /// holds, so cast them only after checking the token.
        /// </summary>
        public object date { get; set; }
        public object payment_method { get; set; }
        public string payment_status { get; set; }
        public string seat_status { get; set; }
        public string status { get; set; }
        public string cancel_req { get; set; }
        public object passenger_name { get; set; }
        public object email { get; set; }
        public object phone { get; set; }
        public object cnic { get; set; }
        public string booking_date { get; set; }
        public string pay_endtime { get; set; }
        public string cancel_endtime { get; set; }
        public object deleted_at { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
        public TripRoute trip_route { get; set; }
        public FleetRegistration fleet_registration { get; set; }
        public object pdf { get; set; }
    }

    
    /// <summary>
    /// data is null when the key is absent, so check the list before iterating it. GetMyTickets
    /// returns null rather than this object whenever an exception occurs.
    /// </summary>
    public class MyTicketsModel
    {
        public bool status { get; set; }
        public List<Datum> data { get; set; }
        public string msg { get; set; }
    }

    
}
