/*
 * Shape of the view_seat reply that GetSeates parses. SeatesModel holds status, msg and a Data
 * object. Data carries the stoppage names, the booked seats as one string and the TripAssign,
 * which nests the FleetRegistration and the TripRoute with its points. The nested classes mirror
 * those in JalsaNo.Model.MyTickets member for member but are distinct types. Objects from one
 * reply therefore cannot be passed where the other's types are expected.
 */
using System.Collections.Generic;

namespace JalsaNo.Model.Seates
{
    public class SeatesModel
    {
        public bool status { get; set; }
        public Data data { get; set; }
        public string msg { get; set; }
    }
    /// <summary>
    /// Seat counts, layout and seat numbers are strings as sent, so parse them before doing
    /// arithmetic.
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
    /// stoppage is a single string here, while Data below carries stoppage as a list.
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
    /// One trip assigned to a route and a fleet. Its own id is an int, but counts and totals such
    /// as sold_ticket, total_income and total_fuel arrive as strings.
    /// </summary>
    public class TripAssign
    {
        public int id { get; set; }
        public string id_no { get; set; }
        public string fleet_registration_id { get; set; }
        public string trip_route_id { get; set; }
        public string start_date { get; set; }
        public string end_date { get; set; }
        public string sold_ticket { get; set; }
        public string total_income { get; set; }
        public string total_expense { get; set; }
        public string total_fuel { get; set; }
        public object comment { get; set; }
        public string status { get; set; }
        public object deleted_at { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
        public FleetRegistration fleet_registration { get; set; }
        public TripRoute trip_route { get; set; }
    }

    /// <summary>
    /// booked_seats is kept as one unparsed string, so any split into single seats is left to the
    /// reader of this object.
    /// </summary>
    public class Data
    {
        public List<string> stoppage  { get; set; }
        public string booked_seats { get; set; }
        public TripAssign trip_assign { get; set; }
    }


}
