/*
 * Xamarin.Forms page whose layout comes entirely from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalsaNo.Views.TermsAndConditions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditionsPage : ContentPage
    {
        public TermsAndConditionsPage()
        {
            // Builds the XAML-declared controls; without it the page stays empty.
            InitializeComponent();
        }
    }
}
