/*
 * App-wide settings held as public static fields: a dev flag, colours, logo height and user-facing
 * text.
 */
using Xamarin.Forms;

namespace Portal.Model
{
	public class Constants
	{
		public Constants ()
		{
		}

		/// <summary>
		/// Mutable static, not const, so any code can change it at runtime.
		/// </summary>
		public static bool isDev = true;
		/// <summary>
		/// Red, green and blue components on a 0 to 255 scale.
		/// </summary>
		public static Color BackgroundColor = Color.FromRgb(241,246,242);
		public static Color MainTextColor = Color.Black;
		public static int LogoIconHeight = 150;
		/// <summary>
		/// Message text for the no-connection case.
		/// </summary>
		public static string NoInternetText = "No Internet please connect";
		/// <summary>
		/// Long descriptive paragraph about the travel apps, kept as a single string.
		/// </summary>
		public static string TravelAppInfo = "The below apps are fully integrated services with the Harbor Voyages experience, to aid with Virtual Card payment on corporate travel accommodation and help you manage your business travel itineraries booked with us.All on and offline travel activities booked via our services are automatically fed to these certified application where required to enhance your business travel experience with us.";

	}
}
