/*
 * Shows one web page: after the XAML loads, the constructor points the declared web view at the
 * given URL and makes it the page content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Portal.View.DetailView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Article : ContentPage
    {
        public Article(string url)
        {
            InitializeComponent();

            ArticlewebView.Source = url;
            Content = ArticlewebView;
        }
    }
}
