/*
 * Lets derived pages show a "Loading" indicator and hide it through the platform-registered
 * progress service.
 */
using Portal.Controller;
using Xamarin.Forms;

namespace Portal
{
    public class BasePage : ContentPage
    {
        public void Show()
        {
            DependencyService.Get<IProgressInterface>().Show("Loading");
        }
        public void Hide()
        {
            DependencyService.Get<IProgressInterface>().Hide();
        }
    }
}
