/*
 * Undoes any edit that would leave an Entry holding a non-digit: it hooks TextChanged on attach,
 * unhooks it on detach, and writes the old text back.
 */
using System.Linq;
using Xamarin.Forms;

namespace JalsaNo.Behaivour
{
    /// <summary>
    /// Keeps an entry to digits: a change that brings in anything else is undone.
    /// </summary>
    public class NumericValidationBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Empty text passes so the field can be cleared; pasting "1a" over "12" restores "12".
            if (!string.IsNullOrEmpty(args.NewTextValue) && !args.NewTextValue.All(char.IsDigit))
            {
                ((Entry)sender).Text = args.OldTextValue;
            }
        }
    }
}
