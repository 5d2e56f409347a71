/*
 * Shows a news feed page. The feed address is built once by appending the feed URL to a JSON
 * conversion endpoint, and a view model loads items from it whenever the page appears. Without a
 * connection, the list is filled from a locally stored text file instead. Selecting an item opens
 * it on a new page.
 */
using Portal.Controller;
using Portal.Model;
using Portal.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Portal.View.DetailView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelNews : BasePage
	{
        public bool hasgottenData = true;
        private RssFeedViewModel feedViewModel = new RssFeedViewModel(LatestNewsUrl);

        private static StringBuilder strBuilder = new StringBuilder(JsonUrl); 

        /// <summary>
        /// Static initializers run in textual order, so strBuilder already holds JsonUrl here, and
        /// the constants are compile-time values whose position does not matter.
        /// </summary>
        public static string LatestNewsUrl = strBuilder.Append(LatestNewsXml).ToString();

        const string LatestNewsXml = "https://news.example/category/latest-news/feed/";   
        
        const string JsonUrl = "https://api.rss2json.com/v1/api.json?rss_url=";

        INativeService Nativeservice = DependencyService.Get<INativeService>();

        public TravelNews ()
		{
			InitializeComponent ();
            App.checkInternetConnection(LabelNoInternet, this);
            BindingContext = feedViewModel;
            TravelNewslistview.IsPullToRefreshEnabled = true;
            TravelNewslistview.RefreshCommand = feedViewModel.RefreshCommand;
            TravelNewslistview.ItemSelected += OnSelection;    
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            Show();
            if (await App.CheckIfInternetAvailable())
            {
                feedViewModel.url = LatestNewsUrl;
                await feedViewModel.InitDataAsync();
                TravelNewslistview.ItemsSource = feedViewModel.RssItems;
            }
            else 
            {
                // Pull-to-refresh is turned off because the list is not showing feed data that
                // could be refreshed.
                TravelNewslistview.IsPullToRefreshEnabled = false;
                TravelNewslistview.ItemsSource = Nativeservice.LoadText("TravelNews.txt");
            }          
            Hide();
        }

        void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
            // Clearing the selection above raises ItemSelected again with a null item, which this
            // cast and check ignore. Clearing it also lets the same item be tapped again.
            var item = e.SelectedItem as RssItem;
            if (item != null)
            {
                var news = new Article(item.link);
                Navigation.PushAsync(news);
            }
        }
    }
}
