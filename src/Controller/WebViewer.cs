/*
 * WebView that exposes a bindable delegate which takes a script string and returns a task of its
 * string result.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Portal.Controller
{
	public class WebViewer : WebView
	{
		/// <summary>
		/// OneWayToSource means a delegate assigned on this control is pushed to the bound source
		/// property, not read from it.
		/// </summary>
		public static BindableProperty EvaluateJavascriptProperty =
			BindableProperty.Create(
				propertyName: "EvaluateJavascript",
				returnType: typeof(Func<string, Task<string>>),
				declaringType: typeof(WebViewer),
				defaultValue: default(Func<string, Task<string>>),
				defaultBindingMode: BindingMode.OneWayToSource);

		public Func<string, Task<string>> EvaluateJavascript
		{
			get { return (Func<string, Task<string>>)GetValue(EvaluateJavascriptProperty); }
			set { SetValue(EvaluateJavascriptProperty, value); }
		}
	}
}
