// A stand-in for the device platform of a Xamarin.Forms app, not a real platform: one UI loop,
// a text screen on the console in place of renderers, and typed commands for a person's input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsPlatform
{
    public static class Platform
    {
        const string Help = "commands: menu N, tap N, refresh, back, link URL, toolbar N, size W H, quit";
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static readonly ConditionalWeakTable<WebView, Stack<string>> history = new ConditionalWeakTable<WebView, Stack<string>>();
        static readonly ConditionalWeakTable<VisualElement, object> watched = new ConditionalWeakTable<VisualElement, object>();
        static readonly object alerts = new object();
        static Thread uiThread;
        static Application app;
        static Page shown;
        static Size size = new Size(360, 640);
        static string screen;
        static bool quit;

        /// <summary>
        /// The loading indicator's title while it shows, else null.
        /// </summary>
        public static string Loading { get; set; }

        internal static bool IsUiThread
        {
            get { return Thread.CurrentThread == uiThread; }
        }

        /// <summary>
        /// Makes this thread the UI thread; the platform is iOS when ios is set, else Android.
        /// </summary>
        public static void Init(bool ios)
        {
            uiThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            Device.PlatformServices = new PlatformServices(ios ? Device.iOS : Device.Android);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("alert: " + alert.Title + ": " + alert.Message + " [" + alert.Cancel + "]");
                // Every alert is printed and answered at once with false, the cancel choice,
                // whereas a device shows a dialog and completes only when the person picks a
                // button.
                alert.SetResult(false);
            });
        }

        internal static void Post(Action action)
        {
            work.Add(action);
        }

        /// <summary>
        /// Shows the app's MainPage and runs the UI loop until quit or the end of input.
        /// </summary>
        public static void Run(Application application)
        {
            app = application;
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var command = line;
                    Post(() => Command(command));
                }
                Post(() => quit = true);
            }) { IsBackground = true }.Start();
            Post(() => Command(""));
            while (!quit)
            {
                try
                {
                    // An exception from any queued work is printed and the loop goes on, whereas
                    // on a device an unhandled exception on the UI thread ends the app.
                    work.Take()();
                    if (work.Count == 0)
                        Draw(false);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.GetBaseException().Message);
                }
            }
        }

        static void Command(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var numbers = words.Skip(1).Select(word => int.TryParse(word, out int n) ? n : 0).ToArray();
            switch (words.FirstOrDefault() ?? "")
            {
                case "":
                    break;
                case "menu":
                    Tap(FindAll<ListView>(((MasterDetailPage)app.MainPage).Master).First(), numbers[0]);
                    break;
                case "tap":
                    Tap(FindAll<ListView>(shown).First(), numbers[0]);
                    break;
                case "refresh":
                    var list = FindAll<ListView>(shown).First();
                    if (list.IsPullToRefreshEnabled)
                        ((IListViewController)list).SendRefreshing();
                    break;
                case "back":
                    app.MainPage.SendBackButtonPressed();
                    break;
                case "link":
                    Go(FindAll<WebView>(shown).First(), words[1]);
                    break;
                case "toolbar":
                    ((IMenuItemController)shown.ToolbarItems[numbers[0] - 1]).Activate();
                    break;
                case "size":
                    size = new Size(numbers[0], numbers[1]);
                    shown.Layout(new Rectangle(Point.Zero, size));
                    break;
                case "quit":
                    quit = true;
                    return;
                default:
                    Console.WriteLine(Help);
                    return;
            }
            Draw(true);
        }

        static void Tap(ListView list, int row)
        {
            ((IListViewController)list).NotifyRowTapped(row - 1, null);
        }

        /// <summary>
        /// The shown web view follows a link to url; back returns to the address it leaves.
        /// </summary>
        static void Go(WebView view, string url)
        {
            var from = Address(view);
            if (Load(view, url, WebNavigationEvent.NewPage))
                History(view).Push(from);
        }

        static Stack<string> History(WebView view)
        {
            return history.GetValue(view, key =>
            {
                ((IWebViewController)key).GoBackRequested += (sender, e) =>
                {
                    if (History(key).Count > 0)
                        Load(key, History(key).Pop(), WebNavigationEvent.Back);
                };
                return new Stack<string>();
            });
        }

        /// <summary>
        /// Loads url, raising Navigating then, unless cancelled, Navigated, as a device's web view
        /// does for every page it loads.
        /// </summary>
        static bool Load(WebView view, string url, WebNavigationEvent how)
        {
            var controller = (IWebViewController)view;
            var navigating = new WebNavigatingEventArgs(how, view.Source, url);
            controller.SendNavigating(navigating);
            if (navigating.Cancel)
                return false;
            ((IElementController)view).SetValueFromRenderer(WebView.SourceProperty, new UrlWebViewSource { Url = url });
            controller.SendNavigated(new WebNavigatedEventArgs(how, view.Source, url, WebNavigationResult.Success));
            return true;
        }

        static string Address(WebView view)
        {
            return (view.Source as UrlWebViewSource)?.Url;
        }

        static Page Shown(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is MasterDetailPage menu)
                return Shown(menu.Detail);
            if (page is NavigationPage navigation)
                return Shown(navigation.CurrentPage);
            return page;
        }

        /// <summary>
        /// Sends Appearing to a page that comes on screen, then prints the screen when asked to or
        /// when it changed.
        /// </summary>
        static void Draw(bool always)
        {
            var page = Shown(app.MainPage);
            while (page != shown)
            {
                ((IPageController)shown)?.SendDisappearing();
                shown = page;
                page.Layout(new Rectangle(Point.Zero, size));
                ((IPageController)page).SendAppearing();
                Watch(page);
                page = Shown(app.MainPage);
            }
            var text = new StringBuilder();
            if (app.MainPage is MasterDetailPage menu)
            {
                text.AppendLine("menu");
                Rows(text, FindAll<ListView>(menu.Master).First());
            }
            text.AppendLine("page: " + page.Title);
            if (Loading != null)
                text.AppendLine("  loading: " + Loading);
            Visit(text, page);
            foreach (var item in page.ToolbarItems)
                text.AppendLine("  toolbar " + (page.ToolbarItems.IndexOf(item) + 1) + ": " + item.Text);
            var last = screen;
            screen = text.ToString();
            if (always || screen != last)
                Console.Write("----\n" + screen);
        }

        /// <summary>
        /// As a device's views do, the page's views refuse a change from any thread but the UI one,
        /// and a web view loads its address when it first shows.
        /// </summary>
        static void Watch(Page page)
        {
            foreach (var view in FindAll<VisualElement>(page))
                if (!watched.TryGetValue(view, out _))
                {
                    watched.Add(view, null);
                    view.PropertyChanged += (sender, e) =>
                    {
                        if (!IsUiThread)
                            throw new InvalidOperationException(sender.GetType().Name + "." + e.PropertyName + " changed off the UI thread");
                    };
                    if (view is WebView web && Address(web) != null)
                        Load(web, Address(web), WebNavigationEvent.NewPage);
                }
        }

        static void Visit(StringBuilder text, Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element is Label label && !string.IsNullOrEmpty(label.Text))
                text.AppendLine("  label: " + label.Text);
            if (element is WebView view)
                text.AppendLine("  web: " + Address(view));
            if (element is StackLayout stack && stack.Orientation == StackOrientation.Horizontal && stack.Children.Count > 1)
                text.AppendLine("  [side by side]");
            if (element is ListView list)
            {
                text.AppendLine("  list" + (list.IsPullToRefreshEnabled ? ", pull to refresh" : "") + (list.IsRefreshing ? ", refreshing" : ""));
                Rows(text, list);
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Visit(text, child);
        }

        /// <summary>
        /// A row a cell, numbered, with the texts its labels show.
        /// </summary>
        static void Rows(StringBuilder text, ListView list)
        {
            var row = 0;
            foreach (var cell in list.TemplatedItems.OfType<ViewCell>())
                text.AppendLine("    " + ++row + ". " + string.Join(" | ", FindAll<Label>(cell.View).Select(label => label.Text)));
        }

        static IEnumerable<T> FindAll<T>(Element element) where T : Element
        {
            if (element is T found)
                yield return found;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var inner in FindAll<T>(child))
                    yield return inner;
        }
    }
}
