// Stand-in for the phone's renderers, drawn as text: the page's title and, top to bottom, what a
// user sees on it. Every control the user can act on gets a number and knows how to take a tap or
// typing, the way a renderer hands them to Xamarin.Forms.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace JalsaNo.Phone
{
    public class Control
    {
        public int Number { get; set; }
        public string Text { get; set; }
        public Element Element { get; set; }

        /// <summary>
        /// Takes the user's input: the text typed after the number, or null for a tap.
        /// </summary>
        public Func<string, string> Act { get; set; }
    }

    public class Screen
    {
        private readonly StringBuilder text = new StringBuilder();

        public List<Control> Controls { get; } = new List<Control>();

        public string Text => text.ToString();

        public Screen(Page page, string loading)
        {
            text.AppendLine("==== " + (page?.Title ?? ""));
            if (loading != null)
            {
                text.AppendLine("(loading) " + loading);
            }
            if (page is ContentPage content && content.Content != null)
            {
                Draw(content.Content, "");
            }
        }

        private void Line(string indent, string line) => text.AppendLine(indent + line);

        private void Add(string indent, string line, Element element, Func<string, string> act)
        {
            var control = new Control { Number = Controls.Count + 1, Text = line, Element = element, Act = act };
            Controls.Add(control);
            Line(indent, "[" + control.Number + "] " + line);
        }

        private void Draw(Element element, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
            {
                var view = (View)element;
                // Here a view with a tap recognizer becomes a single control, and nothing inside
                // it is drawn. A real renderer still draws its children.
                Add(indent, "tap: " + Name(view), view, _ => { tap.SendTapped(view); return null; });
                return;
            }
            switch (element)
            {
                case Label label:
                    if (!string.IsNullOrEmpty(label.Text))
                    {
                        Line(indent, label.Text);
                    }
                    return;
                case Entry entry:
                    Add(indent, "entry " + entry.Placeholder + ": " + Shown(entry.Text, entry.IsPassword), entry, typed => { entry.Text = typed ?? ""; return null; });
                    return;
                case Editor editor:
                    Add(indent, "editor " + editor.Placeholder + ": " + editor.Text, editor, typed => { editor.Text = typed ?? ""; return null; });
                    return;
                case Button button:
                    Add(indent, "button " + button.Text, button, _ => { button.SendClicked(); return null; });
                    return;
                case Picker picker:
                    // A real picker offers its items to choose from. Here the typed text is
                    // matched to an item, ignoring case and outer spaces. An unknown item leaves
                    // the selection unchanged and returns a message instead.
                    Add(indent, "picker " + picker.Title + ": " + string.Join(" | ", picker.Items) + " -> " + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "(none)"), picker, typed => Pick(picker, typed));
                    return;
                case DatePicker datePicker:
                    // A real date picker opens a calendar. Here the date is typed as yyyy-MM-dd in
                    // invariant culture, and any other form returns a message and leaves Date
                    // unchanged.
                    Add(indent, "date " + datePicker.Date.ToString("yyyy-MM-dd") + " (" + datePicker.MinimumDate.ToString("yyyy-MM-dd") + " to " + datePicker.MaximumDate.ToString("yyyy-MM-dd") + ")", datePicker, typed => SetDate(datePicker, typed));
                    return;
                case CheckBox checkBox:
                    Add(indent, "check box " + (checkBox.IsChecked ? "[x]" : "[ ]"), checkBox, _ => { checkBox.IsChecked = !checkBox.IsChecked; return null; });
                    return;
                case ListView listView:
                    DrawRows(listView, indent);
                    return;
                case ZXingBarcodeImageView barcode:
                    Line(indent, "barcode " + barcode.BarcodeFormat + " \"" + barcode.BarcodeValue + "\"" + (barcode.Matrix == null ? "" : " " + barcode.Matrix.Width + "x" + barcode.Matrix.Height));
                    return;
                case Image image:
                    Line(indent, "image " + ImageName(image));
                    return;
                case WebView webView:
                    Line(indent, "web view " + (webView.Source as UrlWebViewSource)?.Url);
                    return;
            }
            foreach (Element child in Ordered(element))
            {
                Draw(child, indent);
            }
        }

        private void DrawRows(ListView listView, string indent)
        {
            var rows = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            for (int i = 0; i < rows.Count; i++)
            {
                int index = i;
                Cell cell = rows[i];
                Add(indent, "row " + (index + 1), listView, _ => { listView.NotifyRowTapped(index, cell); return null; });
                if (cell is ViewCell viewCell)
                {
                    Draw(viewCell.View, indent + "    ");
                }
            }
        }

        /// <summary>
        /// Grid children top to bottom, then left to right; other layouts keep their order.
        /// </summary>
        private static IEnumerable<Element> Ordered(Element element)
        {
            IEnumerable<Element> children = element.LogicalChildren;
            if (element is Grid)
            {
                return children.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c));
            }
            return children;
        }

        /// <summary>
        /// A tappable view is named by its first label and its first image.
        /// </summary>
        private static string Name(View view)
        {
            var parts = new List<string>();
            string label = Descendants(view).OfType<Label>().Select(l => l.Text).FirstOrDefault(t => !string.IsNullOrEmpty(t));
            if (label != null)
            {
                parts.Add(label);
            }
            Image image = Descendants(view).OfType<Image>().FirstOrDefault();
            if (image != null)
            {
                parts.Add(ImageName(image));
            }
            return string.Join(" ", parts);
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            foreach (Element child in Ordered(element))
            {
                foreach (Element descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        private static string ImageName(Image image) => (image.Source as FileImageSource)?.File ?? "";

        private static string Shown(string value, bool password) => password ? new string('*', (value ?? "").Length) : value;

        private static string Pick(Picker picker, string typed)
        {
            int index = picker.Items.ToList().FindIndex(i => string.Equals(i, typed?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                return "no item \"" + typed + "\" in " + picker.Title;
            }
            picker.SelectedIndex = index;
            return null;
        }

        private static string SetDate(DatePicker datePicker, string typed)
        {
            if (!DateTime.TryParseExact(typed?.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                return "type a date as yyyy-MM-dd";
            }
            datePicker.Date = date;
            return null;
        }
    }
}
