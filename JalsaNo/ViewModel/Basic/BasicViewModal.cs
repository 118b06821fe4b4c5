/*
 * Base for view models: OnPropertyChanged raises PropertyChanged with the given name, and does
 * nothing while no handler is attached.
 */
using System.ComponentModel;

namespace JalsaNo.ViewModel.Basic
{
    public class BasicViewModal : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
