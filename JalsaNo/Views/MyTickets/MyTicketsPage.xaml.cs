/*
 * Shows the caller's booked bus trips in the page's list view.
 */
using System.Collections.Generic;
using JalsaNo.Views.Booking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace JalsaNo.Views.MyTickets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTicketsPage : ContentPage
    {
        public MyTicketsPage(List<BookingBus> myTicketsModel)
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates the list view. Items added or removed
            // later won't appear, since List raises no change notifications.
            TravelingBusListView.ItemsSource = myTicketsModel;
        }

    }
}
