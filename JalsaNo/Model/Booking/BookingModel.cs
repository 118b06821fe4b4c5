using System.Collections.Generic;
using System.Collections.ObjectModel;
using JalsaNo.Model.Seates;

namespace JalsaNo.Model.Booking
{
    /// <summary>
    /// A stop. A location whose name is empty counts as not chosen.
    /// </summary>
    public class Locations
    {
        public int id { get; set; }
        public string name { get; set; } = string.Empty;
    }

    /// <summary>
    /// Reply from locations.
    /// </summary>
    public class LocationsModel
    {
        public ObservableCollection<Locations> data { get; set; }
    }

    /// <summary>
    /// Body of search: the date as "yyyy-MM-dd HH:mm:ss" and the two stop names.
    /// </summary>
    public class BookingModelForResponse
    {
        public string date { get; set; }
        public string start_point { get; set; }
        public string end_point { get; set; }
    }

    /// <summary>
    /// Reply from search.
    /// </summary>
    public class BookingModel
    {
        public bool status { get; set; }
        public BookingData data { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// The trips of the day between the two stops; type is the bus type, the same for every trip.
    /// </summary>
    public class BookingData
    {
        public List<Trip> trips { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// A trip assignment as view_seat sends it, with the route fields that search adds.
    /// </summary>
    public class Trip : TripAssign
    {
        public string fare { get; set; }
        public string approximate_time { get; set; }
        public string name { get; set; }
        public string start_point_name { get; set; }
        public string end_point_name { get; set; }
        public string distance { get; set; }
        public string stoppage { get; set; }
    }
}
