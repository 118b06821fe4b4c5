namespace JalsaNo.Views.BusSeats
{
    /// <summary>
    /// A tap turns an available seat into MALE, the user's selection; RESERVED seats are booked.
    /// </summary>
    public enum SeatStatus
    {
        AVAILABLE,
        RESERVED,
        MALE
    }
}
