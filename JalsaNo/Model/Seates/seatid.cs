/*
 * Request body for view_seat: GetSeates sets id to the trip id, which is sent as {"id": n}.
 */
namespace JalsaNo.Model.Seates
{
    public class seatid
    {
        public int id { get; set; }
    }
}
