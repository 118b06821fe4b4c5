/*
 * Keeps process-wide settings in static members: a remember-me flag and one shared observable list
 * of locations.
 */
using System.Collections.ObjectModel;
using JalsaNo.Model.Booking;

namespace JalsaNo
{
    public static class SystemSettings
    {
        public static bool IsRememberMe { get; set; }
        public static ObservableCollection<Locations> Locations = new ObservableCollection<Locations>();
    }
}
