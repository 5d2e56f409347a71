/*
 * Data for one app tile: title, description, icon, background colour and the URLs used to open it.
 */
using Xamarin.Forms;

namespace Portal.Model
{
	public class AppMenuItem
	{
		/// <summary>
		/// Form with separate iOS and Android URLs; webURL is left null.
		/// </summary>
		public AppMenuItem (string Title,string Description, string IconSource, Color color,string iOSURL,string androidURL)
		{
			this.Title = Title;
			this.Description = Description;
			this.IconSource = IconSource;
			this.BackgroundColor = color;
			this.iOSURL = iOSURL;
			this.androidURL = androidURL;

		}

		/// <summary>
		/// Web form: webURL is set and androidURL is left null.
		/// </summary>
		public AppMenuItem(string Title,string Description, string IconSource, Color color,string webURL)
		{
			this.Title = Title;
			this.Description = Description;
			this.IconSource = IconSource;
			this.BackgroundColor = color;
			this.iOSURL = iOSURL;
			this.webURL = webURL;
		}
		public string Title { get; set; }
		public string Description { get; set; }
		public string IconSource { get; set; }

		public Color BackgroundColor { get; set; }
		/// <summary>
		/// Each URL property stays null unless the constructor used sets it or a caller assigns it.
		/// </summary>
		public string iOSURL { get; set; }
		public string androidURL { get; set; }
		public string webURL { get; set; }

	}

}
