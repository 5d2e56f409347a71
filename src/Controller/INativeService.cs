/*
 * Platform services: open a URL, fetch an RSS feed asynchronously, and save or load feed items by
 * filename.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Model;
namespace Portal.Controller
{
	public	interface INativeService
	{
		void LaunchApp (string url);
		Task<List<RssItem>> RssReader(string feedUrl);
		void SaveText (string filename, List<RssItem> items);
		List<RssItem> LoadText (string filename);
	}
}
