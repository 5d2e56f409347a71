/*
 * Builds the side menu: the constructor fills a public list of entries, each made from a label, an
 * image file name, white and a detail page type, and binds it to the XAML list view exposed
 * through the ListView property.
 */
using Portal.Model;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Portal.View.DetailView;
namespace Portal.View.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : ContentPage
    {
        public List<MasterMenuItem> items;
        public MasterPage()
        {
            InitializeComponent();
            SetItems();
        }

        public ListView ListView { get { return listview; } }

        void SetItems()
        {

            //Portal Icon
            items = new List<MasterMenuItem>();
            items.Add(new MasterMenuItem("Portal", "PortalMenuIcon.png", Color.White, (typeof(DetailView.Portal))));

            items.Add(new MasterMenuItem("Travel Alerts", "travelalerts.png", Color.White, (typeof(DetailView.TravelAlerts))));
            items.Add(new MasterMenuItem("Travel News", "travelnews.png", Color.White, (typeof(DetailView.TravelNews))));
            // This entry opens the Welcome page type despite its label.
            items.Add(new MasterMenuItem("Travel Apps", "topmenu.png", Color.White, (typeof(DetailView.Welcome))));
            listview.ItemsSource = items;



        }

    }
}
