/*
 * Hosts the travel portal in a web view, either at the fixed login address or at a URL passed in.
 * A static flag shared by all instances limits the parameterless constructor to loading the login
 * page once. Navigating anywhere else opens an Article page, each reached address is stored on the
 * menu, and back actions step through web history.
 */
using Portal.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Portal.View.DetailView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Portal : ContentPage
    {
        /// <summary>
        /// Static, so it stays true for every later Portal instance; the URL constructor sets it as
        /// well, which stops a later parameterless instance from loading the login page.
        /// </summary>
        public static bool hasLoaded;
        string portal = "https://services.travel-portal.example/Portal/Account/Login?ReturnUrl=%2fPortal%2f";
        public Portal()
        {
            InitializeComponent();
            App.checkInternetConnection(LabelNoInternet, this);

            //Load only once
            if (!hasLoaded)
            {
                webView.Source = portal;
                Content = webView;
                hasLoaded = true;
            }

            if (Device.RuntimePlatform == "iOS")
            {
                this.ToolbarItems.Add(new ToolbarItem
                {
                    Name = "Back",
                    Icon = "Back.png",
                    Command = new Command(Back_Clicked),
                    Order = ToolbarItemOrder.Primary,
                    Priority = 0
                });
            }
        }

        /// <summary>
        /// The comparison is an exact ordinal string match, so any target differing from the login
        /// address, even by letter case or query, pushes a new Article page for it.
        /// </summary>
        void OnNavigatingHandler(object sender, WebNavigatingEventArgs e)
        {

            if ((e.Url != portal))
            {
                var article = new Article(e.Url);
                Navigation.PushAsync(article);
            }
            

        }

        void OnNavigatedHandler(object sender, WebNavigatedEventArgs e)
        {
            Menu.MasterDetail.lasturl = e.Url;
        }

        public Portal(string url)
        {
            InitializeComponent();

            App.checkInternetConnection(LabelNoInternet, this);
            //Page contains url to load
            webView.Source = url;
            Content = webView;
            hasLoaded = true;

            if (Device.RuntimePlatform == "iOS")
            {
                this.ToolbarItems.Add(new ToolbarItem
                {
                    Name = "Back",
                    Icon = "Back.png",
                    Command = new Command(Back_Clicked),
                    Order = ToolbarItemOrder.Primary,
                    Priority = 0
                });
            }
        }

        void Back_Clicked()
        {
            this.webView.GoBack();
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so it steps back in web history instead
        /// of closing the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            webView.GoBack();
            return true;
        }
    }
}
