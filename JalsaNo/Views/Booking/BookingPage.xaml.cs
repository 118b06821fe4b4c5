/*
 * Code-behind that creates one booking view model, makes it the page's binding context and fills
 * the arrival and departure terminal pickers from it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.ViewModel.Booking;

namespace JalsaNo.Views.Booking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingPage : ContentPage
    {
        BookingViewModel bookingViewModel;

        public BookingPage()
        {
            bookingViewModel = new BookingViewModel();
            InitializeComponent();
            // The page's XAML bindings resolve against this one view model instance, which also
            // supplies the picker items below.
            BindingContext = bookingViewModel;
         
            // Both pickers share one Locations collection, so arrival and departure offer the same
            // choices; the "name" binding path picks which property of each item is displayed.
            ArrivlTerminalPicker.ItemsSource = bookingViewModel.Locations;
            ArrivlTerminalPicker.ItemDisplayBinding = new Binding("name");

            DepartureTerminalPicker.ItemsSource = bookingViewModel.Locations;
            DepartureTerminalPicker.ItemDisplayBinding = new Binding("name");

        }

        private async void SearchButtonClicked(object sender, EventArgs e)
        {

        }
    }
}
