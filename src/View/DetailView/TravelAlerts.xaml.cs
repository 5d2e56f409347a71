/*
 * Shows a list of travel alerts from an RSS feed, fetched through a feed-to-JSON conversion
 * service. When the page appears, it loads the items through the view model if the device is
 * online. Otherwise it shows text loaded by the native service. Pull-to-refresh uses the view
 * model's refresh command. Tapping an item opens its link in an Article page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Portal.Controller;
using Portal.Model;
using Portal.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Portal.View.DetailView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelAlerts : BasePage
    {
        public bool HasgottenData = true;
        private const string TravelAlertXml = "https://www.pelvora.example/category/travel-alert/feed/";

        //To call JSON API Url
        const string JsonUrl = "https://api.rss2json.com/v1/api.json?rss_url=";
        static StringBuilder strBuilder = new StringBuilder(JsonUrl);

        /// <summary>
        /// Static initializers run in textual order, so strBuilder exists here. The append runs
        /// once, and the result is the service URL followed by the feed URL.
        /// </summary>
        public static string TravelAlertUrl = strBuilder.Append(TravelAlertXml).ToString();
        /// <summary>
        /// This instance initializer can read TravelAlertUrl because static fields are set before
        /// any instance is built.
        /// </summary>
        RssFeedViewModel feedViewModel = new RssFeedViewModel(TravelAlertUrl);
        INativeService Nativeservice = DependencyService.Get<INativeService>();

        public TravelAlerts()
        {
            InitializeComponent();
            App.checkInternetConnection(this.LabelNoInternet, this);
            this.BindingContext = feedViewModel;

            // Setting up refreshing
            TravelAlertslistview.IsPullToRefreshEnabled = true;
            TravelAlertslistview.RefreshCommand = feedViewModel.RefreshCommand;
            TravelAlertslistview.ItemSelected += OnSelection;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            Show();
            if (await App.CheckIfInternetAvailable())
            {
                // The URL is set again before every load, so each appearance requests the same
                // feed.
                feedViewModel.url = TravelAlertUrl;
               await feedViewModel.InitDataAsync();
                TravelAlertslistview.ItemsSource = feedViewModel.RssItems;
            }
            else
            {
                // Offline, refreshing is turned off, since the refresh command would fetch online
                // data.
                TravelAlertslistview.IsPullToRefreshEnabled = false;
                TravelAlertslistview.ItemsSource = Nativeservice.LoadText("TravelAlerts.txt");
            }
            //Close show ActivityIndicator from BasePage
            Hide();
        }

        //Select a Rss Feed on the ListView
        void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null; //Unselect the list item
            var item = e.SelectedItem as RssItem;   //Get the rssitem of the list selected
            // Clearing SelectedItem above raises ItemSelected again with a null item. This check
            // makes that second call do nothing.
            if (item != null)
            {
                var article = new Article(item.link); //Sends the url of the Rssfeed item to the Article page
                Navigation.PushAsync(article);  //Go to Article page
            }
        }
    }
}
