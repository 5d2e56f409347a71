/*
 * Replaces the detail pane of a master-detail page when a menu item is picked, building the item's
 * target page by reflection and wrapping it in a navigation page. The Portal entry is the
 * exception: once Portal has loaded, a new Portal page is built from the static last address
 * instead of from the target type.
 */
using Portal.Model;
using Portal.View.DetailView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Portal.View.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetail : MasterDetailPage
    {
        /// <summary>
        /// Static, so the last address survives when the detail page is replaced; Portal records
        /// each address its web view reaches.
        /// </summary>
        public static string lasturl { get; set; }
        public MasterDetail()
        {
            InitializeComponent();

            masterpage.Icon = "menu.png";
            // Menu selection drives all navigation, so the handler is attached only after the XAML
            // components exist.
            masterpage.ListView.ItemSelected += ListViewOnItemSelected;
        }

        private void ListViewOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MasterMenuItem;
            // Clearing the selection below raises this event again with a null item, which this
            // check ignores.
            if (item != null)
            {
                
                if (item.Title != "Portal")
                {
                    Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargeType));
                    // Clearing the selection lets the same item fire ItemSelected again when it is
                    // picked twice in a row.
                    masterpage.ListView.SelectedItem = null;
                    IsPresented = false;
                }
                else if (item.Title == "Portal")
                {
                    var check = DetailView.Portal.hasLoaded;
                    if (check == false)
                    {
                        Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargeType));
                        masterpage.ListView.SelectedItem = null;
                        IsPresented = false;
                    }
                    else if(check == true)
                    {
                        
                        Detail = new NavigationPage(new DetailView.Portal(lasturl));
                        masterpage.ListView.SelectedItem = null;
                        IsPresented = false;
                    }
                }

            }
        }
    }
}
