/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in XAML and compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JalsaNo.Views.CompanyProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanyProfilePage : ContentPage
    {
        public CompanyProfilePage()
        {
            // Builds the XAML-declared controls, so it must run before any code touches them.
            InitializeComponent();
        }
    }
}
