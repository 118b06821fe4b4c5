/*
 * Shows a bus seat grid and lets the user pick seats before booking. SeatsGridAdapter fills
 * seats_grid from the given seat list, and every seat tap goes to SeatGesture_Tapped, which
 * enforces the five-seat cap. The Book button reads the same adapter's reserved seats and passes
 * them, with the tapped bus and booking data, to ReservedConfirmationSeatesPage.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaNo.Model.Booking;
using JalsaNo.ViewModel.Booking;

namespace JalsaNo.Views.BusSeats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusSeatsPage : ContentPage
    {
        /// <summary>
        /// Both the tap handler and the Book button read this adapter, so it must be set before any
        /// tap can arrive.
        /// </summary>
        SeatsGridAdapter seatsGridAdapter;
        BookingBusListModel bookingBusListModel = new BookingBusListModel();
        JalsaNo.Model.Booking.BookingModel bookingModel = new Model.Booking.BookingModel();
        public BusSeatsPage(List<SeatModel> seatesModel, BookingBusListModel itemtapped, JalsaNo.Model.Booking.BookingModel bookingModelData)
        {
            InitializeComponent();
            // These arguments replace the instances the field initializers created.
            bookingBusListModel = itemtapped;
            bookingModel = bookingModelData;
            seatsGridAdapter = new SeatsGridAdapter(seatesModel, seats_grid,false);
            // One gesture is shared by all seats, so the sender tells which seat was tapped.
            seatsGridAdapter.seatGesture.Tapped += SeatGesture_Tapped;
        }
        private void SeatGesture_Tapped(object sender, EventArgs e)
        {
            // The cast throws if something other than a GridItem raises the gesture.
            var gridItem = (GridItem)sender;
            // at most 5 seats can be reserved in a single attempt
            if(gridItem.seatModel.SeatStatus == SeatStatus.AVAILABLE && seatsGridAdapter.GetReservedSeats().Count >= 5)
            {
                // The alert is not awaited, so the handler returns while it is still shown.
                DisplayAlert("ALert!","sorry you can't reserve seats more than 5 in single attempt.", "OK");
            }
            else
            {
                gridItem.UpdateSeatStatus();
            }
        }
        private async void BookButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var reservedSeates = this.seatsGridAdapter.GetReservedSeats();
                // An empty list stops navigation, because the confirmation page needs at least one
                // seat.
                if (reservedSeates.Count <= 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert..", "Please select atleast one seat", "OK");
                }
                else
                {
                    await this.Navigation.PushAsync(new ReservedConfirmationSeatesPage(reservedSeates, bookingBusListModel, bookingModel));

                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

}
