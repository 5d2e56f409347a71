/*
 * Builds a page listing two travel apps, opens the chosen app through a platform-specific native
 * service, and switches its main stack between horizontal and vertical layout as the page's size
 * changes. The constructor fills the list and hooks selection. Each selection is routed by the
 * item's title to the launcher.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Portal.Controller;
using Portal.Model;

namespace Portal.View.DetailView
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class Welcome : ContentPage
	{
		/// <summary>
		/// Last allocated size. Starting at zero makes the first real allocation count as a change.
		/// </summary>
		double _height = 0;
		double _width =  0;
		public List<AppMenuItem> items;

		public Welcome ()
		{
			InitializeComponent ();
			SetItems ();

			Applistview.ItemSelected += OnSelection;

		}
		public ListView ListView { get { return Applistview; } }
		public DeviceOrientation[] SupportOrientations {
			get { return new DeviceOrientation[] { DeviceOrientation.Portrait,  DeviceOrientation.Landscape }; }
		}
		private void SetItems(){
			App.checkInternetConnection (LabelNoInternet, this);
			ServicesStack.BackgroundColor = Model.Constants.BackgroundColor;
			TravelAppInfo.Text = Model.Constants.TravelAppInfo;
			TravelAppInfo.BackgroundColor = Model.Constants.BackgroundColor;
			scroll.ScrollToAsync(0,3, true);
			items = new List<AppMenuItem> ();
			items.Add (new AppMenuItem ("Tripcase", "Travel Itinerary review and trip notification", "http://is3.mzstatic.com/image/thumb/Purple128/v4/61/c3/8c/61c38cba-6493-d818-0b13-8d62fe6c9a6d/source/175x175bb.jpg", Color.WhiteSmoke, "tripcase://","https://play.google.com/store/apps/details?id=com.sabre.tripcase.android&hl=en_GB"));
			items.Add (new AppMenuItem ("Trippay", "Virtual Card for emergency hotel payement", "http://is4.mzstatic.com/image/thumb/Purple118/v4/20/46/03/204603f1-b3af-3ce9-9c94-34824c51480a/source/175x175bb.jpg", Color.WhiteSmoke, "http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=880102167&mt=8","https://play.google.com/store/apps/details?id=com.conferma.trippay&hl=en_GB"));
			ListView.ItemsSource = items;

		}


		protected override void OnSizeAllocated (double width, double height)
		{
			base.OnSizeAllocated (width, height);
			// The method can run many times with the same size, and this guard skips re-layout
			// then. Width above height, for example 800 by 480, gives horizontal; a square size
			// gives vertical.
			if (_width != width || _height != height) {
				_width = width;
				_height = height;
				if (width > height) {
					//  Landscape orientation
					KingStack.Orientation = StackOrientation.Horizontal;
				} else {
					KingStack.Orientation = StackOrientation.Vertical;
				}
			}
		}

		void OnSelection (object sender, SelectedItemChangedEventArgs e){
			var item = e.SelectedItem as AppMenuItem;
			// Clearing the selection raises this event again with a null item, which this check
			// ignores. Clearing also lets the same row be tapped again.
			if (item != null) {
				((ListView)sender).SelectedItem = null;
				// Routing is by the displayed title, so renaming an entry in SetItems needs the
				// matching case changed too.
				switch (item.Title) {
				case "Portal":

					Portal_clicked ();
					break;
				case "Tripcase":
					LaunchApp(item.iOSURL, item.androidURL);
					break;
				case "Trippay":
					LaunchApp (item.iOSURL, item.androidURL);
					break;
				}
			}
		}

		void Portal_clicked(){
			Device.OpenUri (new Uri ("https://services.agency.example/Portal/Account/Login?ReturnUrl=%2fPortal%2f"));
		}


		void LaunchApp(string iosURL, string androidURL){
			// Android gets the store link and iOS gets the other URL. Other platforms and null
			// URLs do nothing.
			switch (Device.RuntimePlatform) {
			case Device.Android:
				if(androidURL != null)
					DependencyService.Get<INativeService> ().LaunchApp (androidURL);
				break;

			case Device.iOS:
				if(iosURL != null)
					DependencyService.Get<INativeService> ().LaunchApp (iosURL);
				break;
			}
		}

	}
}
