/*
 * Gives the app its platform services on this machine: opening a link through Device, fetching a
 * feed's items from rss2json-style JSON over one shared HttpClient, and keeping items as JSON
 * files in a Portal folder under local application data. The assembly attribute registers the
 * class with DependencyService, which is how the view model reaches RssReader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Portal.Controller;
using Portal.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(Portal.Linux.NativeService))]
namespace Portal.Linux
{
    public class NativeService : INativeService
    {
        /// <summary>
        /// The environment variable RSS2JSON_URL, where set, stands in front of the query instead.
        /// </summary>
        const string Rss2JsonUrl = "https://api.rss2json.com/v1/api.json";
        static readonly HttpClient client = new HttpClient();
        static readonly string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Portal");

        public void LaunchApp(string url)
        {
            Device.OpenUri(new Uri(url));
        }

        public async Task<List<RssItem>> RssReader(string feedUrl)
        {
            var setting = Environment.GetEnvironmentVariable("RSS2JSON_URL");
            if (!string.IsNullOrEmpty(setting) && feedUrl.StartsWith(Rss2JsonUrl))
                feedUrl = setting + feedUrl.Substring(Rss2JsonUrl.Length);
            var answer = JsonDocument.Parse(await client.GetStringAsync(feedUrl));
            return answer.RootElement.GetProperty("items").Deserialize<List<RssItem>>();
        }

        public void SaveText(string filename, List<RssItem> items)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, filename), JsonSerializer.Serialize(items));
        }

        public List<RssItem> LoadText(string filename)
        {
            var path = Path.Combine(folder, filename);
            if (!File.Exists(path))
                return new List<RssItem>();
            return JsonSerializer.Deserialize<List<RssItem>>(File.ReadAllText(path));
        }
    }
}
