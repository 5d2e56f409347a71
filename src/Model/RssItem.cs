/*
 * One RSS feed entry with lowercase property names, all strings except the enclosure and category
 * lists.
 */
using System.Collections.Generic;

namespace Portal.Model
{
	public class RssItem
	{
		public string title { get; set; }
		public string pubDate { get; set; }
		public string link { get; set; }
		public string guid { get; set; }
		public string author { get; set; }
		public string thumbnail { get; set; }
		public string description { get; set; }
		public string content { get; set; }
		/// <summary>
		/// Enclosure entries are untyped objects.
		/// </summary>
		public List<object> enclosure { get; set; }
		public List<string> categories { get; set; }
		/// <summary>
		/// Sets nothing, so every property, both lists included, starts as null.
		/// </summary>
		public RssItem()
		{
			
		}


	}
}
