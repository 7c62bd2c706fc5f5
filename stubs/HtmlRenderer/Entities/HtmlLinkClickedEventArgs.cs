// Stands in for HtmlRenderer.Entities.HtmlLinkClickedEventArgs of the GTK port of the HTML Renderer
// library (not on NuGet): the data of a click on a link of the HTML.
using System;
using System.Collections.Generic;

namespace HtmlRenderer.Entities
{
	public sealed class HtmlLinkClickedEventArgs : EventArgs
	{
		private readonly string link;
		private readonly Dictionary<string, string> attributes;

		public HtmlLinkClickedEventArgs(string link, Dictionary<string, string> attributes)
		{
			this.link = link;
			this.attributes = attributes ?? new Dictionary<string, string>();
		}

		/// <summary>
		/// The href of the link.
		/// </summary>
		public string Link
		{
			get { return this.link; }
		}

		/// <summary>
		/// The attributes of the link's element.
		/// </summary>
		public Dictionary<string, string> Attributes
		{
			get { return this.attributes; }
		}

		/// <summary>
		/// Set by a handler that dealt with the click.
		/// </summary>
		public bool Handled { get; set; }
	}
}
