/*
 * Builds the main page, starts a background fetch of two feeds into local text files, and watches
 * internet connectivity. checkInternetConnection stores a label and page in static fields and
 * starts one timer. The timer polls the network, shows the label, and raises a single alert when
 * the connection drops. Static flags shared by the poller and the on-demand checks keep alerts
 * from stacking.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Portal.Model;
using Portal.Controller;
using Portal.View.Menu;
using Portal.ViewModel;
using Xamarin.Forms.Xaml;

namespace Portal
{
    public partial class App : Application
    {
        private static Label _labelscreen;
        /// <summary>
        /// Last known state, so the poller alerts only when the connection goes from connected to
        /// disconnected.
        /// </summary>
        private static bool hasInternet = false;
        private static Page currentpage = null;
        private static Timer timer;
        /// <summary>
        /// True while an alert is open; every alert path checks it first.
        /// </summary>
        private static bool noInterShow = false;

        /// <summary>
        /// The feed address is appended unencoded as the value of the rss_url query parameter.
        /// </summary>
        const string JsonUrl = "https://api.rss2json.com/v1/api.json?rss_url=";
        const string LatestNewsXml = "https://www.travel-agency.example/category/latest-news/feed/";
        const string TravelAlertXml = "https://www.travel-agency.example/category/travel-alert/feed/";


        public App()
        {
            InitializeComponent();
            // Registered before any DependencyService.Get call on this interface can run.
            DependencyService.Register<IProgressInterface>();

            MainPage = new MasterDetail();

            // Not awaited, so the constructor returns and the main page shows while the feeds
            // load.
            Task.Run(async () =>
            {
                //Do long running stuff:
                await DoInBackgroundTask();
            });
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        public async Task DoInBackgroundTask()
        {
            await Task.Run(async () =>
            {
                var nativeService = DependencyService.Get<INativeService>();

                string travelAlertUrl = new StringBuilder(JsonUrl).Append(TravelAlertXml).ToString();

                // The continuation need not return to the UI thread.
                var travelAlertItems = await FetchData(travelAlertUrl).ConfigureAwait(false);


                // Feeds are fetched one after another, so an exception while fetching alerts also
                // skips the news fetch.
                nativeService.SaveText("TravelAlerts.txt", travelAlertItems);

                string latestNewsUrl = new StringBuilder(JsonUrl).Append(LatestNewsXml).ToString();
                var latestNewsItems = await FetchData(latestNewsUrl).ConfigureAwait(false);
                nativeService.SaveText("TravelNews.txt", latestNewsItems);
            });
        }

        /// <summary>
        /// Builds a fresh view model for the URL, awaits its initialisation and returns its Items
        /// list.
        /// </summary>
        public async Task<List<RssItem>> FetchData(string url)
        {
            var feedViewModel = new RssFeedViewModel(url);
            await feedViewModel.InitDataAsync().ConfigureAwait(false);
            return feedViewModel.Items;
        }

        /// <summary>
        /// Must run before the first tick, since the timer callback uses the stored label and page.
        /// Each call replaces both, resets the state to connected and hides the label. Only the
        /// first call creates the timer.
        /// </summary>
        public static void checkInternetConnection(Label label, Page page)
        {
            _labelscreen = label;
            label.Text = Constants.NoInternetText;
            label.IsVisible = false;
            hasInternet = true;
            currentpage = page;
            if (timer == null)
            {
                //need a timer to check if there is a connection or not
                // The first tick comes after 10 ms, then one every 5000 ms.
                timer = new Timer((stateObj) => checkInternetOverTime()
                          , null
                          , 10
                          , (int)TimeSpan.FromSeconds(5).TotalMilliseconds);
            }
            
        }

        /// <summary>
        /// Runs on the timer's thread, so label and alert changes are posted to the main thread.
        /// </summary>
        private static void checkInternetOverTime()
        {
            var networkConnection = DependencyService.Get<INetworkConnection>();
            networkConnection.CheckNetworkConnection();
            if (!networkConnection.IsConnected)
            {
                // update the UI with an appropriate message
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Later ticks while still offline do nothing here, so the alert appears once
                    // per loss of connection.
                    if (hasInternet)
                    {
                        if (!noInterShow)
                        {
                            hasInternet = false;
                            _labelscreen.IsVisible = true;
                            await ShowDisplayAlert();
                        }
                    }
                });
            }
            else
            {
                // Every connected tick resets the state and hides the label.
                Device.BeginInvokeOnMainThread(() => {
                    hasInternet = true;
                    _labelscreen.IsVisible = false;
                });
            }
        }

        public static async Task<bool> CheckIfInternetAvailable()
        {
            var networkConnection = DependencyService.Get<INetworkConnection>();

            networkConnection.CheckNetworkConnection();
            return networkConnection.IsConnected;
        }

        /// <summary>
        /// Returns false whenever offline, whether or not the alert was shown.
        /// </summary>
        public static async Task<bool> CheckIfInternetAvailableAlert()
        {
            var networkConnection = DependencyService.Get<INetworkConnection>();

            networkConnection.CheckNetworkConnection();
            if (!networkConnection.IsConnected)
            {
                // update the UI with an appropriate message
                if (!noInterShow)
                {
                    await ShowDisplayAlert();
                }
                return false;
            }else
            {
                return true;
            }
        }

        /// <summary>
        /// The flag stays set until the user dismisses the alert. This needs currentpage from an
        /// earlier checkInternetConnection call.
        /// </summary>
        static async Task ShowDisplayAlert()
        {
            noInterShow = true;
            await currentpage.DisplayAlert("Internet", "No internet connection please connect to use this service", "Ok");
            noInterShow = false;
        }
    }
}
