// Stand-in for the phone that hosts the app: what the Android head does at start (Forms.Init, the
// dialogs, LoadApplication(new App())) and what its renderers do afterwards (pages enabled on the
// platform, shell content created, pages told they appear, alerts shown), on a text screen that
// takes the user's typed taps. It draws; every rule stays in the app's own pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JalsaNo.Phone
{
    public class Phone
    {
        private readonly TextWriter output;
        private readonly Queue<AlertArguments> alerts = new Queue<AlertArguments>();
        private Page shown;

        public UiLoop Loop { get; } = new UiLoop();
        public Dialogs Dialogs { get; }
        public App App { get; private set; }
        public Screen Screen { get; private set; }

        /// <summary>
        /// Every alert the app raised, as "title: message".
        /// </summary>
        public List<string> AlertsShown { get; } = new List<string>();

        public List<Uri> OpenedLinks { get; } = new List<Uri>();

        public AlertArguments PendingAlert => alerts.Count > 0 ? alerts.Peek() : null;

        public Phone(TextWriter output)
        {
            this.output = output;
            Dialogs = new Dialogs(output.WriteLine);
            Loop.WaitsForUser = () => alerts.Count > 0;
            Loop.Idle = Render;
            Loop.Failed = e => output.WriteLine("(the app let out an exception) " + e);
        }

        /// <summary>
        /// Starts the app as the phone's head does, and shows its first page.
        /// </summary>
        public void Start()
        {
            Device.PlatformServices = new PlatformServices(Loop, uri =>
            {
                OpenedLinks.Add(uri);
                output.WriteLine("(open link) " + uri);
            });
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            UserDialogs.Instance = Dialogs;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                alerts.Enqueue(alert);
                AlertsShown.Add(alert.Title + ": " + alert.Message);
            });
            Loop.Run(() => App = new App());
            Show();
        }

        /// <summary>
        /// The page on top, inside navigation pages and the shell.
        /// </summary>
        public Page CurrentPage => Current(App?.MainPage);

        private static Page Current(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    return Current(navigation.CurrentPage);
                case Shell shell:
                    return Current(shell.CurrentPage);
                default:
                    return page;
            }
        }

        /// <summary>
        /// Takes one line of input; false once the user quits.
        /// </summary>
        public bool Input(string line)
        {
            line = (line ?? "").Trim();
            if (PendingAlert != null)
            {
                Answer(line);
            }
            else if (line == "quit")
            {
                return false;
            }
            else if (line == "back")
            {
                Loop.Run(() => Back());
            }
            else if (line == "menu" || line.StartsWith("menu "))
            {
                Menu(line.Substring(4).Trim());
            }
            else
            {
                Match match = Regex.Match(line, @"^(\d+)(?: (.*))?$");
                Control control = match.Success ? Screen.Controls.FirstOrDefault(c => c.Number == int.Parse(match.Groups[1].Value)) : null;
                if (control == null)
                {
                    output.WriteLine("Type a control's number (and text to type), menu, menu N, back or quit.");
                    return true;
                }
                string said = null;
                Loop.Run(() => said = control.Act(match.Groups[2].Success ? match.Groups[2].Value : null));
                if (said != null)
                {
                    output.WriteLine(said);
                }
            }
            Show();
            return true;
        }

        private void Answer(string line)
        {
            AlertArguments alert = alerts.Peek();
            bool? result = null;
            if (alert.Accept != null && string.Equals(line, alert.Accept, StringComparison.OrdinalIgnoreCase))
            {
                result = true;
            }
            else if (string.Equals(line, alert.Cancel, StringComparison.OrdinalIgnoreCase))
            {
                result = false;
            }
            if (result == null)
            {
                output.WriteLine("Answer with one of the alert's buttons.");
                return;
            }
            alerts.Dequeue();
            Loop.Run(() => alert.SetResult(result.Value));
        }

        private void Back()
        {
            INavigation navigation = App.MainPage.Navigation;
            if (App.MainPage is NavigationPage outer && outer.CurrentPage is NavigationPage inner && inner.StackDepth > 1)
            {
                navigation = inner.Navigation;
            }
            if (navigation.NavigationStack.Count > 1)
            {
                navigation.PopAsync();
            }
            else
            {
                output.WriteLine("Nothing to go back to.");
            }
        }

        private List<Element> FlyoutItems()
        {
            return App.MainPage is Shell shell ? ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(g => g).ToList() : new List<Element>();
        }

        private void Menu(string number)
        {
            List<Element> items = FlyoutItems();
            if (items.Count == 0)
            {
                output.WriteLine("This page has no menu.");
                return;
            }
            if (number.Length == 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    output.WriteLine("  menu " + (i + 1) + ": " + ((BaseShellItem)items[i]).Title);
                }
                return;
            }
            if (!int.TryParse(number, out int n) || n < 1 || n > items.Count)
            {
                output.WriteLine("No menu item " + number + ".");
                return;
            }
            Shell shell = (Shell)App.MainPage;
            Loop.Run(() => ((IShellController)shell).OnFlyoutItemSelected(items[n - 1]));
        }

        /// <summary>
        /// What a renderer does after each change: pages enabled on the platform (so pending alerts
        /// go out), the shell's current content created, and the page on top told it appears.
        /// </summary>
        private void Render()
        {
            if (App?.MainPage is Shell shell)
            {
                ((IShellContentController)shell.CurrentItem?.CurrentItem?.CurrentItem)?.GetOrCreateContent();
            }
            foreach (Page page in Pages(App?.MainPage))
            {
                if (!page.IsPlatformEnabled)
                {
                    page.IsPlatformEnabled = true;
                }
            }
            Page current = CurrentPage;
            if (current != shown)
            {
                shown?.SendDisappearing();
                shown = current;
                current?.SendAppearing();
            }
        }

        private static IEnumerable<Page> Pages(Page page)
        {
            if (page == null)
            {
                yield break;
            }
            yield return page;
            IEnumerable<Page> inner = Enumerable.Empty<Page>();
            if (page is NavigationPage navigation)
            {
                inner = navigation.Navigation.NavigationStack;
            }
            if (page is Shell shell)
            {
                inner = shell.Items.SelectMany(item => item.Items).SelectMany(section =>
                    section.Items.Select(content => ((IShellContentController)content).Page).Concat(section.Stack));
            }
            foreach (Page child in inner.Where(p => p != null && p != page).Distinct())
            {
                foreach (Page descendant in Pages(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Prints the screen, or the alert that waits for an answer.
        /// </summary>
        public void Show()
        {
            Screen = new Screen(CurrentPage, Dialogs.Loading);
            output.Write(Screen.Text);
            AlertArguments alert = PendingAlert;
            if (alert != null)
            {
                output.WriteLine("**** ALERT " + alert.Title + ": " + alert.Message);
                output.WriteLine("     answer: " + string.Join(" / ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)));
            }
        }
    }
}
