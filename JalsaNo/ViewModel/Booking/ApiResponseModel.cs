/*
 * Plain data holders for service replies and bus trips. Three reply shapes share a bool status and
 * a string msg, and differ only in carrying no payload, a list of strings or a single string.
 * BookingBusListModel flattens search, trip and booking fields into one record.
 */
using System;
using System.Collections.Generic;

namespace JalsaNo.ViewModel.Booking
{
    public class ApiResponseModel
    {
        public bool status { get; set; }
        public string msg { get; set; }
    }
    public class BookingApiResponseModelWithList
    {
		public bool status { get; set; }
		public string msg { get; set; }
		public List<string> data { get; set; }
	}


    public class BookingApiResponseModel
    {
        public bool status { get; set; }
        public string msg { get; set; }
        public string data { get; set; }
    }

	/// <summary>
	/// Search inputs (From, To, Datestring, DateDep) sit beside trip and booking fields. Datestring
	/// and DateDep are separate properties, so nothing here keeps them in step.
	/// </summary>
	public class BookingBusListModel
	{
		public string From { get; set; }
		public string To { get; set; }
		public string Datestring { get; set; }
		public DateTime DateDep { get; set; }
		/// <summary>
		/// Counts and money are strings here, even TotalSeats and BusFare, so any arithmetic needs
		/// parsing first.
		/// </summary>
		public string TotalSeats { get; set; }
		public string bustype { get; set; }
		public string BusFare { get; set; }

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
		/// <summary>
		/// Typed object, so it holds whatever value is assigned without any conversion.
		/// </summary>
		public object comment { get; set; }
		public string status { get; set; }
		public string start_point_name { get; set; }
		public string end_point_name { get; set; }
		public string stoppage { get; set; }
		public string distance { get; set; }
        public string approximate_time { get; set; }
		public string name { get; set; }
		public string NumberOfMaleSeates { get; set; }
		public string NumberOfFemaleSeates { get; set; }
        public int trip_assign_id_no { get; set; }
        public string fleet_type_id { get; set; }
        public string user_id { get; set; }
        public string boarding { get; set; }
        public string total_seat { get; set; }
        public string seat_number { get; set; }
        public string price { get; set; }
        public string total_fare { get; set; }
        public string booking_date { get; set; }

	}
}
