/*
 * Keeps one feed's items for a list page. InitDataAsync fetches them through DependencyService and
 * copies them into RssItems. RefreshCommand runs that fetch between setting IsRefreshing true and
 * false, and each change raises PropertyChanged for a bound list's indicator.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Portal.Controller;
using Portal.Model;
using Xamarin.Forms;

namespace Portal.ViewModel
{
    /// <summary>
    /// Loads the rss2json feed at url through the platform's INativeService.
    /// </summary>
    public class RssFeedViewModel : INotifyPropertyChanged
    {
        bool isRefreshing;

        public RssFeedViewModel(string url)
        {
            this.url = url;
            RefreshCommand = new Command(async () =>
            {
                IsRefreshing = true;
                await InitDataAsync();
                IsRefreshing = false;
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string url { get; set; }

        public List<RssItem> Items { get; private set; } = new List<RssItem>();

        /// <summary>
        /// Filled in place, so a list showing it changes on refresh.
        /// </summary>
        public ObservableCollection<RssItem> RssItems { get; } = new ObservableCollection<RssItem>();

        public ICommand RefreshCommand { get; }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                // Raised on every set, even when the value does not change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
            }
        }

        public async Task InitDataAsync()
        {
            Items = await DependencyService.Get<INativeService>().RssReader(url);
            // Clearing first makes a refresh replace the rows instead of adding to them; an empty
            // fetch leaves no rows.
            RssItems.Clear();
            foreach (var item in Items)
                RssItems.Add(item);
        }
    }
}
