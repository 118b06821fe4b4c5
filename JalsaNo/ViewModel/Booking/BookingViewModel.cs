/*
 * Backs the bus search screen by holding the location list, the chosen departure and arrival, and
 * the date range, with each setter calling OnPropertyChanged. SearchCommand runs OpenBusListPage,
 * which checks both locations, asks AccountService for buses on the selected date between the two
 * location names, and pushes a BookingBusListPage with the result. SetLocations reloads Locations
 * from the service while a loading overlay is shown.
 */
using Acr.UserDialogs;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaNo.Model.Booking;
using JalsaNo.Services;
using JalsaNo.ViewModel.Basic;
using JalsaNo.Views.Booking;
using Xamarin.Forms;

namespace JalsaNo.ViewModel.Booking
{
	public class BookingViewModel : BasicViewModal
	{
		#region Properties 
		AccountService accountService;
		private ObservableCollection<Locations> locations;

		public ObservableCollection<Locations> Locations
		{
			get { return locations; }
			set { locations = value; OnPropertyChanged("Locations"); }
		}

		private Locations departurelocation;

		public Locations Departurelocation
		{
			get { return departurelocation; }
			set { departurelocation = value; OnPropertyChanged("Departurelocation"); }
		}

		private Locations arivallocation;

		public Locations Arivallocation
		{
			get { return arivallocation; }
			set { arivallocation = value; OnPropertyChanged("Arivallocation"); }
		}

        private DateTime maxDate;

		public DateTime MaxDate
		{
			get { return maxDate; }
			set { maxDate = value; OnPropertyChanged("MaxDate"); }
		}
		private DateTime selectedDate;

        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set { selectedDate = value; OnPropertyChanged("SelectedDate"); }
        }
        private DateTime minDate;

		public DateTime MinDate
		{
			get { return minDate; }
			set { minDate = value; OnPropertyChanged("MinDate"); }
		}

        private ICommand searchCommand;
		public ICommand SearchCommand { get => searchCommand; }
        #endregion 

        public BookingViewModel()
        {
            // Starts from the SystemSettings list until GetLocations replaces it.
            Locations = SystemSettings.Locations;
            // Both locations start as new objects rather than null, so the null checks in
            // OpenBusListPage pass and only the name test applies.
            Departurelocation = new Locations();
            Arivallocation = new Locations();
            // MaxDate uses Today, so it lands at midnight fifteen days on, while MinDate and
            // SelectedDate keep the current time; at 14:30 they both read today at 14:30.
            MaxDate = DateTime.Today.AddDays(15);
            SelectedDate = DateTime.Now;
            MinDate = DateTime.Now;
            accountService = new AccountService();
			searchCommand = new Command(async () => await OpenBusListPage());
		}
        /// <summary>
        /// The returned collection is discarded, because the result reaches bindings through the
        /// Locations property.
        /// </summary>
        public async Task SetLocations()
        {
            await GetLocations();
        }
        public async Task OpenBusListPage()
        {
            // Departure is checked before arrival, and each failed check shows an alert and
            // returns, so a tap shows at most one alert and no search runs.
            if (Departurelocation == null || Departurelocation.name == string.Empty)
            {
                await App.Current.MainPage.DisplayAlert("alert...!", "Please select departure location", "OK");
				return;
			}
			if (Arivallocation == null || Arivallocation.name == string.Empty)
			{
				await App.Current.MainPage.DisplayAlert("alert...!", "Please select arrival location", "OK");
				return;
			}
            try
            {
                // The finally block hides this overlay on every path, including a failed search or
                // a failed navigation.
                UserDialogs.Instance.ShowLoading("Loading Your Buses", MaskType.Black);
                var SearchResult = await accountService.GetBusesAsync(selectedDate, Departurelocation.name, Arivallocation.name);
			    // The argument order puts arrival before departure.
			    await Application.Current.MainPage.Navigation.PushAsync(new BookingBusListPage(SelectedDate, Arivallocation, Departurelocation, SearchResult));
			}
            catch(Exception)
            {
                // Any exception from the search or from the page push ends here with the same
                // generic alert.
                await App.Current.MainPage.DisplayAlert("alert...!", "Please try again someting went worng", "OK");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
            
        }
		/// <summary>
		/// There is no catch here, so a failed service call propagates to the caller after finally
		/// hides the overlay.
		/// </summary>
		public async Task<ObservableCollection<Locations>> GetLocations()
		{
            
			UserDialogs.Instance.ShowLoading("Getting Locations", MaskType.Black);
			try
            {
                Locations = new ObservableCollection<Locations>();
                Locations = await accountService.GetLocations();

				OnPropertyChanged("Locations");
				return Locations;
			}
            
			finally
            {
                UserDialogs.Instance.HideLoading();
            }
		}
	}
}
