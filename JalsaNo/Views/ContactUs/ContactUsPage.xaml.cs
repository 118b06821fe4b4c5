/*
 * Builds a Xamarin.Forms contact page whose three tap handlers each open a fixed social media
 * profile address through the platform's default URI handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalsaNo.Views.ContactUs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        public ContactUsPage()
        {
            // Loads the XAML-defined layout; it must run before any element declared there is
            // used.
            InitializeComponent();
        }

        void facebookTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Device.OpenUri passes the address to the operating system, which picks the app or
            // browser that shows it.
            Device.OpenUri(new Uri("https://www.facebook.com/samplecoachlines/"));
        }

        void instagramTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            Device.OpenUri(new Uri("https://www.instagram.com/samplecoachlines_terminal/"));
        }

        void twitterTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            Device.OpenUri(new Uri("https://twitter.com/SampleCoachLines"));
        }
    }
}
