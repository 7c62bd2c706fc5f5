// Stands in for HtmlRenderer.HtmlWidget of the GTK port of the HTML Renderer library (not on
// NuGet). It does not lay out HTML: it shows the text of the document (tags removed, entities
// decoded, block elements and <br> as line breaks) and each link as a button that raises
// LinkClicked with the link's href.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using HtmlRenderer.Entities;

namespace HtmlRenderer
{
	public class HtmlWidget : Gtk.ScrolledWindow
	{
		private static readonly Regex LinkPattern = new Regex("<a\\s([^>]*)>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex AttributePattern = new Regex("([\\w-]+)\\s*=\\s*(\"([^\"]*)\"|'([^']*)'|([^\\s>]+))", RegexOptions.Singleline);
		private static readonly Regex BreakPattern = new Regex("<(br|/p|/div|/tr|/li|/h\\d)\\b[^>]*>", RegexOptions.IgnoreCase);
		private static readonly Regex HiddenPattern = new Regex("<(style|script|head)\\b.*?</\\1>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex TagPattern = new Regex("<[^>]*>", RegexOptions.Singleline);

		private readonly Gtk.VBox box = new Gtk.VBox(false, 2);
		private readonly Gtk.Label label = new Gtk.Label { Wrap = true, Selectable = true, Xalign = 0f, Yalign = 0f };
		private readonly Gtk.VBox links = new Gtk.VBox(false, 0);
		private string text = string.Empty;

		/// <summary>
		/// Raised when a link is clicked.
		/// </summary>
		public event EventHandler<HtmlLinkClickedEventArgs> LinkClicked;

		public HtmlWidget()
		{
			this.SetPolicy(Gtk.PolicyType.Automatic, Gtk.PolicyType.Automatic);
			this.box.BorderWidth = 4;
			this.box.PackStart(this.label, false, false, 0);
			this.box.PackStart(this.links, false, false, 0);
			this.AddWithViewport(this.box);
		}

		/// <summary>
		/// The HTML shown.
		/// </summary>
		public string Text
		{
			get { return this.text; }
			set
			{
				this.text = value ?? string.Empty;
				this.Render();
			}
		}

		/// <summary>
		/// Kept for callers; no stylesheet is applied.
		/// </summary>
		public string BaseStylesheet { get; set; }

		public bool IsContextMenuEnabled { get; set; }

		public bool AvoidGeometryAntialias { get; set; }

		/// <summary>
		/// The text of the HTML without its markup.
		/// </summary>
		public static string ToPlainText(string html)
		{
			string result = HiddenPattern.Replace(html ?? string.Empty, string.Empty);
			result = BreakPattern.Replace(result, "\n");
			result = TagPattern.Replace(result, string.Empty);
			result = WebUtility.HtmlDecode(result);
			return Regex.Replace(result, "[ \\t\\r]*\\n[ \\t\\r]*", "\n").Trim();
		}

		private void Render()
		{
			this.label.Text = ToPlainText(this.text);

			foreach (Gtk.Widget child in this.links.Children)
			{
				this.links.Remove(child);
				child.Destroy();
			}

			foreach (Match match in LinkPattern.Matches(this.text))
			{
				Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (Match attribute in AttributePattern.Matches(match.Groups[1].Value))
				{
					string value = attribute.Groups[3].Success ? attribute.Groups[3].Value : attribute.Groups[4].Success ? attribute.Groups[4].Value : attribute.Groups[5].Value;
					attributes[attribute.Groups[1].Value] = WebUtility.HtmlDecode(value);
				}

				string href;
				if (!attributes.TryGetValue("href", out href))
					continue;

				string caption = ToPlainText(match.Groups[2].Value);
				Gtk.Button button = new Gtk.Button(caption.Length > 0 ? caption : href) { Relief = Gtk.ReliefStyle.None };
				button.Clicked += (sender, e) => this.OnLinkClicked(new HtmlLinkClickedEventArgs(href, attributes));
				this.links.PackStart(button, false, false, 0);
			}

			this.box.ShowAll();
		}

		protected virtual void OnLinkClicked(HtmlLinkClickedEventArgs e)
		{
			if (this.LinkClicked != null)
				this.LinkClicked(this, e);
		}
	}
}
