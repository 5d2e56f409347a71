using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Portal.Tests
{
    /// <summary>
    /// The feeds from the app's start, through the rss2json stand-in, online and offline.
    /// </summary>
    public class FeedTests
    {
        /// <summary>
        /// The first row as the screen prints it: the cell's label texts joined by " | ".
        /// </summary>
        const string Alert = "1. Rail strike in France on Friday | 2026-12-11 08:15:00 | Most TGV and Intercity services will not run; rebook or travel on Saturday.";
        const string News = "1. New lounge access for corporate travellers | 2026-12-12 10:00:00 | Corporate accounts now include lounge access at twelve airports.";

        static void WaitForSavedCopy(Feeds feeds)
        {
            // On Linux, LocalApplicationData follows XDG_DATA_HOME, which Feeds.App sets to Data,
            // so SaveText writes under Data/Portal.
            var news = Path.Combine(feeds.Data, "Portal", "TravelNews.txt");
            // Checking the text, not only that the file exists, waits until the fetched items are
            // in it; SpinUntil gives false after 30 seconds.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(news) && File.ReadAllText(news).Contains("New lounge access"), 30000));
        }

        [Fact]
        public void StartSavesBothFeedsForOfflineUse()
        {
            using (var feeds = new Feeds())
            using (feeds.App(Feeds.Online))
            {
                WaitForSavedCopy(feeds);

                Assert.Contains("\"title\":\"Rail strike in France on Friday\"", File.ReadAllText(Path.Combine(feeds.Data, "Portal", "TravelAlerts.txt")));
            }
        }

        [Fact]
        public void FeedPagesShowTheLoadingIndicatorThenTheItems()
        {
            using (var feeds = new Feeds())
            using (var app = feeds.App(Feeds.Online))
            {
                // The stand-in service is held while a page loads, so no answer can come before
                // the screen with the indicator shows.
                Signal(feeds.Server, "STOP");
                app.Type("menu 2");
                app.WaitFor("page: Travel Alerts\n  loading: Loading");
                Signal(feeds.Server, "CONT");
                // WaitFor returns the screen from its last "----" up to Alert, so this proves the
                // loading line has gone from the screen that shows the list.
                Assert.Contains("page: Travel Alerts\n  list, pull to refresh\n    " + Alert, app.WaitFor(Alert));
                Signal(feeds.Server, "STOP");
                app.Type("menu 3");
                app.WaitFor("page: Travel News\n  loading: Loading");
                Signal(feeds.Server, "CONT");
                Assert.Contains("page: Travel News\n  list, pull to refresh\n    " + News, app.WaitFor(News));
            }
        }

        [Fact]
        public void RefreshShowsTheFeedChangedSince()
        {
            using (var feeds = new Feeds())
            using (var app = feeds.App(Feeds.Online))
            {
                app.Type("menu 2");
                app.WaitFor(Alert);
                var file = Path.Combine(feeds.Folder, "category-travel-alert-feed.xml");
                File.WriteAllText(file, File.ReadAllText(file).Replace("Rail strike in France on Friday", "Rail strike called off"));
                app.Type("refresh");

                app.WaitFor("1. Rail strike called off");
            }
        }

        [Fact]
        public void TappingAnItemOpensItsLink()
        {
            using (var feeds = new Feeds())
            using (var app = feeds.App(Feeds.Online))
            {
                app.Type("menu 3");
                app.WaitFor(News);
                app.Type("tap 1");

                app.WaitFor("page: \n  web: https://www.travel-agency.example/lounge-access/");
            }
        }

        [Fact]
        public void OfflineThePagesShowTheSavedCopyWithoutPullToRefresh()
        {
            using (var feeds = new Feeds())
            {
                // The online run ends only after the news copy is saved, leaving the saved files
                // in Data for the offline run.
                using (feeds.App(Feeds.Online))
                    WaitForSavedCopy(feeds);
                using (var app = feeds.App(Feeds.Offline))
                {
                    app.Type("menu 2");
                    Assert.Contains("list\n    " + Alert, app.WaitFor(Alert));
                    app.Type("menu 3");
                    Assert.Contains("list\n    " + News, app.WaitFor(News));
                }
            }
        }

        [Fact]
        public void OfflineWithNoSavedCopyTheListIsEmpty()
        {
            using (var feeds = new Feeds())
            using (var app = feeds.App(Feeds.Offline))
            {
                app.Type("menu 2");
                app.WaitFor("page: Travel Alerts\n  list\n");
                // An empty line makes the platform print the screen again; no "error:" in the
                // output means nothing the page did threw on the UI loop.
                app.Type("");
                app.WaitFor("page: Travel Alerts\n");

                Assert.DoesNotContain("error:", app.Output);
            }
        }

        [Fact]
        public void ConnectionWatchShowsTheLabelAndOneAlertWhileTheNetworkIsDown()
        {
            // The app runs in a network of its own whose one link the test takes down and up.
            var link = "ip link add v0 type veth peer name v1 && ip link set v0 up && ip link set v1 up && exec \"$0\" \"$@\"";
            using (var feeds = new Feeds())
            using (var app = feeds.App(new[] { "unshare", "-n", "sh", "-c", link }))
            {
                app.Type("menu 4");
                app.WaitFor("page: Travel Applications\n  label: Your Services");
                Network(app, "down");
                app.WaitFor("alert: Internet: No internet connection please connect to use this service [Ok]");
                app.WaitFor("page: Travel Applications\n  label: No Internet please connect\n");
                // The link stays down 11 seconds more, so the single alert asserted below is
                // counted over that span too.
                Thread.Sleep(11000);
                Network(app, "up");
                app.WaitFor("page: Travel Applications\n  label: Your Services");

                Assert.Single(Regex.Matches(app.Output, "alert:"));
            }
        }

        static void Signal(Run program, string signal)
        {
            Process.Start("sh", new[] { "-c", "kill -" + signal + " " + program.Id }).WaitForExit();
        }

        static void Network(Run app, string state)
        {
            // unshare and sh both exec, so app.Id is the app's own process, and nsenter runs ip in
            // its network namespace.
            Process.Start("nsenter", new[] { "-t", app.Id.ToString(), "-n", "ip", "link", "set", "v1", state }).WaitForExit();
        }
    }
}
