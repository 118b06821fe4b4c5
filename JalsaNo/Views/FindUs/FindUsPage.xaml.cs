/*
 * Shows a map in a web view, pointing it at a fixed map search address whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalsaNo.Views.FindUs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindUsPage : ContentPage
    {
        public FindUsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the source is set again each time.
            InitWebView();
        }

        void InitWebView()
        {
            webview.Source = "https://maps.google.com/maps?q=sample%20office%20location&t=&z=17&ie=UTF8";
        }
    }
}
