// A stand-in for the rss2json service and the feed sites it reads, not the real service: on a
// loopback port, GET /v1/api.json?rss_url=URL reads the RSS 2.0 file named from URL's path
// (.../category/travel-alert/feed/ is category-travel-alert-feed.xml) from a folder, on each
// request, and answers in rss2json's JSON.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Xml.Linq;

namespace Rss2Json
{
    class Program
    {
        static readonly XNamespace Dc = "http://purl.org/dc/elements/1.1/";
        static readonly XNamespace Content = "http://purl.org/rss/1.0/modules/content/";
        static readonly XNamespace Media = "http://search.yahoo.com/mrss/";

        /// <summary>
        /// Arguments: the loopback port, then the folder of RSS files.
        /// </summary>
        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("rss2json stand-in on http://127.0.0.1:" + args[0] + "/v1/api.json, feeds from " + args[1]);
            while (true)
                Answer(listener.GetContext(), args[1]);
        }

        static void Answer(HttpListenerContext context, string folder)
        {
            // Only rss_url is read; rss2json's other parameters, such as api_key and count, are
            // ignored here.
            var feedUrl = context.Request.QueryString["rss_url"];
            object answer;
            try
            {
                var file = Path.Combine(folder, new Uri(feedUrl).AbsolutePath.Trim('/').Replace('/', '-') + ".xml");
                answer = Feed(feedUrl, XDocument.Load(file));
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 422;
                answer = new { status = "error", message = "Cannot read the RSS feed " + feedUrl + ": " + e.Message };
            }
            context.Response.ContentType = "application/json";
            var json = JsonSerializer.SerializeToUtf8Bytes(answer);
            context.Response.OutputStream.Write(json, 0, json.Length);
            context.Response.Close();
        }

        static object Feed(string feedUrl, XDocument rss)
        {
            var channel = rss.Root.Element("channel");
            return new
            {
                status = "ok",
                feed = new
                {
                    url = feedUrl,
                    title = Text(channel, "title"),
                    link = Text(channel, "link"),
                    author = "",
                    description = Text(channel, "description"),
                    image = (string)channel.Element("image")?.Element("url") ?? ""
                },
                items = channel.Elements("item").Select(item => new
                {
                    title = Text(item, "title"),
                    pubDate = Date(Text(item, "pubDate")),
                    link = Text(item, "link"),
                    guid = Text(item, "guid"),
                    author = (string)item.Element(Dc + "creator") ?? "",
                    thumbnail = (string)item.Element(Media + "thumbnail")?.Attribute("url") ?? "",
                    description = Text(item, "description"),
                    content = (string)item.Element(Content + "encoded") ?? Text(item, "description"),
                    enclosure = item.Elements("enclosure").Select(enclosure => new
                    {
                        link = (string)enclosure.Attribute("url"),
                        type = (string)enclosure.Attribute("type"),
                        length = (string)enclosure.Attribute("length")
                    }),
                    categories = item.Elements("category").Select(category => category.Value)
                })
            };
        }

        static string Text(XElement element, string name)
        {
            return (string)element.Element(name) ?? "";
        }

        /// <summary>
        /// An RSS date (RFC 822) as rss2json gives it, in UTC.
        /// </summary>
        static string Date(string rssDate)
        {
            return rssDate == "" ? "" : DateTimeOffset.Parse(rssDate, CultureInfo.InvariantCulture).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
