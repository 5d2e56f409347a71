/*
 * Shows or hides the loading indicator by setting or clearing the platform's Loading title, which
 * its screen prints.
 */
using FormsPlatform;
using Portal.Controller;
using Xamarin.Forms;

[assembly: Dependency(typeof(Portal.Linux.ProgressService))]
namespace Portal.Linux
{
    public class ProgressService : IProgressInterface
    {
        public void Show(string title = "Loading")
        {
            Platform.Loading = title;
        }

        public void Hide()
        {
            Platform.Loading = null;
        }
    }
}
