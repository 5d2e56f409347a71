/*
 * Drives the whole app through typed commands. Each test opens Feeds and starts the app from it
 * with Feeds.Online, adding "--ios" for the iOS case. It then sends menu, tap, link, back, toolbar
 * and size commands through Type, and uses WaitFor to wait until the screen text shows the
 * expected page. The nested using blocks dispose the app before the feeds it was started from.
 */
using Xunit;

namespace Portal.Tests
{
    /// <summary>
    /// The app from its start, Portal.Linux, on the stand-in platform, by typed commands.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// The web line the Portal page shows before any link has been followed.
        /// </summary>
        const string SignIn = "web: https://services.travel-portal.example/Portal/Account/Login?ReturnUrl=%2fPortal%2f";
        const string Link = "https://www.travel-agency.example/visa-rules/";

        [Fact]
        public void OpensOnTheMenuBesideTheSignInPage()
        {
            using (var feeds = new Feeds())
            using (var app = feeds.App(Feeds.Online))
            {
                // WaitFor returns the screen text, so the menu assertion below reads the same
                // snapshot that showed the sign-in page.
                var screen = app.WaitFor("page: Portal\n  " + SignIn);

                Assert.Contains("1. Portal\n    2. Travel Alerts\n    3. Travel News\n    4. Travel Apps\n", screen);
            }
        }

        [Fact]
        public void TravelAppsLaunchesTheAndroidAddressAndTurnsSideBySideWhenWide()
        {
            using (var feeds = new Feeds())
            using (var app = feeds.App(Feeds.Online))
            {
                app.Type("menu 4");
                // This snapshot is taken before the resize, at the starting size.
                var screen = app.WaitFor("2. Trippay");
                app.Type("tap 1");
                app.WaitFor("opened: https://play.google.com/store/apps/details?id=com.sabre.tripcase.android&hl=en_GB");
                // Widening to 800 by 400 is what should bring in the side by side layout awaited
                // at the end.
                app.Type("size 800 400");

                // Both checks use the snapshot from before the resize, when side by side was not
                // yet shown.
                Assert.DoesNotContain("[side by side]", screen);
                Assert.Contains("1. Tripcase | Travel Itinerary review and trip notification", screen);
                app.WaitFor("page: Travel Applications\n  [side by side]");
            }
        }

        [Fact]
        public void OnIosTheAppsOpenTheirIosAddressAndTheToolbarBackStepsBack()
        {
            using (var feeds = new Feeds())
            using (var app = feeds.App(Feeds.Online, "--ios"))
            {
                app.WaitFor("toolbar 1: Back");
                app.Type("link " + Link);
                // The linked article opens as a page with an empty title.
                app.WaitFor("page: \n  web: " + Link);
                app.Type("back");
                app.WaitFor("page: Portal\n  web: " + Link);
                // On iOS the toolbar item labelled Back steps the web view back from the article
                // to the sign-in page.
                app.Type("toolbar 1");
                app.WaitFor("page: Portal\n  " + SignIn);
                app.Type("menu 4");
                app.Type("tap 1");
                app.WaitFor("opened: tripcase://");
            }
        }

        [Fact]
        public void LinkOpensAnArticleAndPortalReopensOnIt()
        {
            using (var feeds = new Feeds())
            using (var app = feeds.App(Feeds.Online))
            {
                app.WaitFor(SignIn);
                app.Type("menu 2");
                // Leaving for Travel Alerts and returning shows the sign-in page while no link has
                // been followed yet.
                app.Type("menu 1");
                app.WaitFor("page: Portal\n  " + SignIn);
                app.Type("link " + Link);
                app.WaitFor("page: \n  web: " + Link);
                app.Type("menu 2");
                app.Type("menu 1");
                app.Type("back");

                // After switching away and back, the Portal page still holds the article in its
                // web view.
                app.WaitFor("page: Portal\n  web: " + Link);
            }
        }

        [Fact]
        public void BackKeyStepsBackInThePortalWebView()
        {
            using (var feeds = new Feeds())
            using (var app = feeds.App(Feeds.Online))
            {
                app.WaitFor(SignIn);
                app.Type("link " + Link);
                app.WaitFor("page: \n  web: " + Link);
                app.Type("back");
                app.WaitFor("page: Portal\n  web: " + Link);
                // A second back goes from the article to the sign-in page.
                app.Type("back");

                app.WaitFor("page: Portal\n  " + SignIn);
            }
        }
    }
}
