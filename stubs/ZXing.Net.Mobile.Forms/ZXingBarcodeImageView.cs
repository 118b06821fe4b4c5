// Stand-in for ZXing.Net.Mobile.Forms (not served by NuGet here): the barcode view with the three
// bindable properties the app sets. Whenever one changes it hands the encoding to ZXing.Net, so the
// encoded matrix is there for whatever draws the view.
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingBarcodeImageView : Image
    {
        public static readonly BindableProperty BarcodeFormatProperty = BindableProperty.Create(
            nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE, propertyChanged: Encode);

        public static readonly BindableProperty BarcodeOptionsProperty = BindableProperty.Create(
            nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView), null, propertyChanged: Encode);

        public static readonly BindableProperty BarcodeValueProperty = BindableProperty.Create(
            nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView), null, propertyChanged: Encode);

        public BarcodeFormat BarcodeFormat
        {
            get { return (BarcodeFormat)GetValue(BarcodeFormatProperty); }
            set { SetValue(BarcodeFormatProperty, value); }
        }

        public EncodingOptions BarcodeOptions
        {
            get { return (EncodingOptions)GetValue(BarcodeOptionsProperty); }
            set { SetValue(BarcodeOptionsProperty, value); }
        }

        public string BarcodeValue
        {
            get { return (string)GetValue(BarcodeValueProperty); }
            set { SetValue(BarcodeValueProperty, value); }
        }

        /// <summary>
        /// The encoded barcode, or null while there is no value to encode.
        /// </summary>
        public BitMatrix Matrix { get; private set; }

        static void Encode(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (ZXingBarcodeImageView)bindable;
            if (string.IsNullOrEmpty(view.BarcodeValue))
            {
                view.Matrix = null;
                return;
            }
            EncodingOptions options = view.BarcodeOptions ?? new EncodingOptions();
            view.Matrix = new MultiFormatWriter().encode(view.BarcodeValue, view.BarcodeFormat, options.Width, options.Height, options.Hints);
        }
    }
}
