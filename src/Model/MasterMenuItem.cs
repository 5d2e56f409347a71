/*
 * One menu entry: title, icon, background colour and a target Type.
 */
using System;
using Xamarin.Forms;

namespace Portal.Model
{
	public class MasterMenuItem
	{
		public MasterMenuItem(string Title, string IconSource,Color color,Type target)
		{
			this.Title = Title;
			this.IconSource = IconSource;
			this.BackgroundColor = color;
			this.TargeType = target;
		}
		public string Title { get; set; }
		public string IconSource { get; set; }
		public Color BackgroundColor { get; set; }
		/// <summary>
		/// Spelled TargeType; bindings and callers must use this exact name.
		/// </summary>
		public Type TargeType { get; set; }
	}
}
