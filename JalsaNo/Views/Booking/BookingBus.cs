/*
 * Holds one bus booking's trip, seat, fare and payment values as display strings, with separate
 * date and time values and settings for rendering a 300 by 300 barcode image.
 */
using System;
using ZXing.Common;

namespace JalsaNo.Views.Booking
{
    public class BookingBus
    {
        public int Id { get; set; }

        public string ArivalTime { get; set; }

        public string DepTime { get; set; }
        public string FromCity { get; set; }
        public string ToCity { get; set; }
        public string PNR { get; set; }
        public string Fare { get; set; }
        public string TotalFare { get; set; }
        public string Seates { get; set; }
        public string TotalSeates { get; set; }
        public string SeatesStatus { get; set; }

        public string PaymentStatus { get; set; }

        public string Discount { get; set; }

        public string BusType { get; set; }

        public string Date { get; set; }
        
        public DateTime OnlyDate { get; set; }

        public DateTime OnlyTime { get; set; }
        /// <summary>
        /// A new options object is built on every read, so changes made to a returned instance are
        /// not kept.
        /// </summary>
        public EncodingOptions BarcodeOptions => new EncodingOptions
        {
            Height = 300,
            Width = 300,
            PureBarcode = true
        };
    }
}
