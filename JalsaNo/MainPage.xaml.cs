using System.ComponentModel;
using Xamarin.Forms;

namespace JalsaNo
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Only shows a centred welcome label; the menu pages live under AppShell.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
