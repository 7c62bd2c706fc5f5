/*
 * Turns a label into links. Links holds ranges of the text, and each change to it or to Text calls
 * UpdateMarkup, which rebuilds the Gtk markup with those ranges underlined. A button release on
 * the host widget is mapped through the Pango layout to a character index, and the first enabled
 * link covering it is marked visited and passed to LinkClicked. With no links, the whole text is
 * underlined and any button release counts as one link over all of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A label with links: the parts of the text named by Links are underlined and coloured, and
	/// a click on one raises LinkClicked (a label with no links is one link over all its text).
	/// </summary>
	public class MonoLinkLabel : MonoLabel
	{
		private static readonly object EVENT_LINKCLICKED = new object();

		private readonly LinkCollection m_links;

		public MonoLinkLabel()
		{
			// The collection is created first because UpdateMarkup, reached from Text and from
			// every collection change, reads it.
			m_links = new LinkCollection(this);
			LinkColor = Color.Blue;
			ForeColor = LinkColor;
			Cursor = MonoCursors.Hand;
			// Markup must be on so that the <u> tags UpdateMarkup writes are drawn as underlines
			// rather than shown as text.
			LabelWidget.UseMarkup = true;
			Bin.ButtonReleaseEvent += BinButtonReleaseEvent;
		}

		public event LinkLabelLinkClickedEventHandler LinkClicked
		{
			add { Events.AddHandler(EVENT_LINKCLICKED, value); }
			remove { Events.RemoveHandler(EVENT_LINKCLICKED, value); }
		}

		public LinkCollection Links
		{
			get { return m_links; }
		}

		public Color LinkColor { get; set; }

		/// <summary>
		/// The one link of the label: setting it replaces the links (a zero length leaves no link).
		/// </summary>
		public MonoLinkArea LinkArea
		{
			get { return m_links.Count == 0 ? new MonoLinkArea(0, (base.Text ?? string.Empty).Length) : new MonoLinkArea(m_links[0].Start, m_links[0].Length); }
			set
			{
				// A zero-length area still adds a link, but UpdateMarkup skips it and LinkAt never
				// matches it. Example: Text "Hello world" with area (6, 5) gives the markup Hello
				// <u>world</u>.
				m_links.Clear();
				m_links.Add(value.Start, value.Length);
			}
		}

		/// <summary>
		/// Kept for callers set up for GDI+ text; the text is always drawn by Pango.
		/// </summary>
		public bool UseCompatibleTextRendering { get; set; }

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				UpdateMarkup();
			}
		}

		protected virtual void OnLinkClicked(MonoLinkLabelLinkClickedEventArgs e)
		{
			LinkLabelLinkClickedEventHandler handler = (LinkLabelLinkClickedEventHandler)Events[EVENT_LINKCLICKED];
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Underlines the parts of the text that are links.
		/// </summary>
		internal void UpdateMarkup()
		{
			string text = base.Text ?? string.Empty;
			Gtk.Label label = LabelWidget;

			if (m_links.Count == 0)
			{
				label.Markup = "<u>" + GLib.Markup.EscapeText(text) + "</u>";
				return;
			}

			System.Text.StringBuilder markup = new System.Text.StringBuilder();
			int position = 0;
			// Links are taken in order of Start so the markup is written left to right, and
			// position marks the end of the text already written.
			foreach (Link link in m_links.Sorted())
			{
				// Start is clamped into the text and past the previous link, and end is clamped to
				// the text length, which trims overlaps and skips empty ranges. Example: links (0,
				// 5) and (3, 4) on ten characters underline 0..5 and then 5..7.
				int start = Math.Max(position, Math.Min(link.Start, text.Length));
				int end = Math.Min(text.Length, link.Start + link.Length);
				if (end <= start)
					continue;

				// Escaping keeps characters such as < and & in the text from being read as markup.
				markup.Append(GLib.Markup.EscapeText(text.Substring(position, start - position)));
				markup.Append("<u>").Append(GLib.Markup.EscapeText(text.Substring(start, end - start))).Append("</u>");
				position = end;
			}

			markup.Append(GLib.Markup.EscapeText(text.Substring(position)));
			label.Markup = markup.ToString();
		}

		private void BinButtonReleaseEvent(object o, Gtk.ButtonReleaseEventArgs args)
		{
			if (!Enabled)
				return;

			// Gtk numbers the buttons 1 left, 2 middle and 3 right, and any other number is
			// reported as Left.
			MonoMouseButtons button = args.Event.Button == 3 ? MonoMouseButtons.Right : args.Event.Button == 2 ? MonoMouseButtons.Middle : MonoMouseButtons.Left;
			Link link = LinkAt((int)args.Event.X, (int)args.Event.Y);
			if (link == null)
				return;

			link.Visited = true;
			OnLinkClicked(new MonoLinkLabelLinkClickedEventArgs(link, button));
		}

		/// <summary>
		/// The link under the point (a label with no links answers with one over all its text).
		/// </summary>
		private Link LinkAt(int x, int y)
		{
			if (m_links.Count == 0)
				return new Link(0, (base.Text ?? string.Empty).Length);

			Gtk.Label label = LabelWidget;
			int offsetX, offsetY;
			label.GetLayoutOffsets(out offsetX, out offsetY);

			int labelX, labelY;
			Bin.TranslateCoordinates(label, x, y, out labelX, out labelY);
			labelX += label.Allocation.X - offsetX;
			labelY += label.Allocation.Y - offsetY;

			int index, trailing;
			// Layout coordinates are in Pango units, and a false result means the point is not
			// over the text, so there is no link.
			if (!label.Layout.XyToIndex(labelX * (int)Pango.Scale.PangoScale, labelY * (int)Pango.Scale.PangoScale, out index, out trailing))
				return null;

			// Pango gives a UTF-8 byte offset, and counting the UTF-16 chars in that many bytes of
			// the text turns it into a string index like Link.Start. Example: in "é link", byte 3
			// is the 'l', and the first 3 bytes hold 2 chars.
			int charIndex = System.Text.Encoding.UTF8.GetCharCount(System.Text.Encoding.UTF8.GetBytes(label.Text), 0, Math.Min(index, System.Text.Encoding.UTF8.GetByteCount(label.Text)));
			// Collection order, not Start order, decides between overlapping links, and each range
			// covers Start up to but not including Start + Length.
			foreach (Link link in m_links)
			{
				if (link.Enabled && charIndex >= link.Start && charIndex < link.Start + link.Length)
					return link;
			}

			return null;
		}

		/// <summary>
		/// A part of the text (Start, Length) that acts as a link, with the data it stands for.
		/// </summary>
		public class Link
		{
			public Link()
			{
				Enabled = true;
			}

			public Link(int start, int length) : this()
			{
				Start = start;
				Length = length;
			}

			public Link(int start, int length, object linkData) : this(start, length)
			{
				LinkData = linkData;
			}

			public int Start { get; set; }
			public int Length { get; set; }
			public object LinkData { get; set; }
			public string Name { get; set; }
			public string Description { get; set; }
			public bool Enabled { get; set; }
			public bool Visited { get; set; }
			public object Tag { get; set; }
		}

		/// <summary>
		/// The links of a MonoLinkLabel; changing them underlines the text anew.
		/// </summary>
		public class LinkCollection : IList
		{
			private readonly MonoLinkLabel m_owner;
			private readonly List<Link> m_items = new List<Link>();

			public LinkCollection(MonoLinkLabel owner)
			{
				m_owner = owner;
			}

			public int Count
			{
				get { return m_items.Count; }
			}

			public Link this[int index]
			{
				get { return m_items[index]; }
			}

			public Link Add(int start, int length)
			{
				return Add(new Link(start, length));
			}

			public Link Add(int start, int length, object linkData)
			{
				return Add(new Link(start, length, linkData));
			}

			public Link Add(Link value)
			{
				m_items.Add(value);
				// Each method that changes the list rebuilds the markup, but editing a Link's own
				// Start or Length does not.
				m_owner.UpdateMarkup();
				return value;
			}

			public void Clear()
			{
				m_items.Clear();
				m_owner.UpdateMarkup();
			}

			public void Remove(Link value)
			{
				m_items.Remove(value);
				m_owner.UpdateMarkup();
			}

			public void RemoveAt(int index)
			{
				m_items.RemoveAt(index);
				m_owner.UpdateMarkup();
			}

			public bool Contains(Link link)
			{
				return m_items.Contains(link);
			}

			public int IndexOf(Link link)
			{
				return m_items.IndexOf(link);
			}

			internal IEnumerable<Link> Sorted()
			{
				// A copy is sorted so the collection keeps its insertion order, which LinkAt and
				// the indexer use.
				List<Link> sorted = new List<Link>(m_items);
				sorted.Sort((a, b) => a.Start.CompareTo(b.Start));
				return sorted;
			}

			public IEnumerator GetEnumerator()
			{
				return m_items.GetEnumerator();
			}

			object IList.this[int index]
			{
				get { return m_items[index]; }
				set { m_items[index] = (Link)value; m_owner.UpdateMarkup(); }
			}

			bool IList.IsFixedSize { get { return false; } }
			bool IList.IsReadOnly { get { return false; } }
			bool ICollection.IsSynchronized { get { return false; } }
			object ICollection.SyncRoot { get { return this; } }

			int IList.Add(object value)
			{
				Add((Link)value);
				return m_items.Count - 1;
			}

			bool IList.Contains(object value)
			{
				return m_items.Contains(value as Link);
			}

			int IList.IndexOf(object value)
			{
				return m_items.IndexOf(value as Link);
			}

			void IList.Insert(int index, object value)
			{
				m_items.Insert(index, (Link)value);
				m_owner.UpdateMarkup();
			}

			void IList.Remove(object value)
			{
				Remove(value as Link);
			}

			void ICollection.CopyTo(Array array, int index)
			{
				((ICollection)m_items).CopyTo(array, index);
			}
		}
	}
}
