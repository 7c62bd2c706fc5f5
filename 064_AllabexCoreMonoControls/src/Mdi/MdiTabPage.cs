/*
 * Pairs a header with an event box that holds the page content, so a tab widget can show one page
 * at a time. Activating a page with an owner deactivates and hides every owned page, itself
 * included, then shows only this one.
 */
using System;

namespace Allabex.Core.MonoControls.Mdi
{
	/// <summary>
	/// A page with a header and a content container, hosted by an <see cref="MdiTabWidget"/>.
	/// </summary>
	public class MdiTabPage
	{
		private readonly TabPageHeader m_header;
		private readonly string m_key;
		private readonly Gtk.EventBox m_container;
        private MdiTabWidget m_owner = null;

		public TabPageHeader Header
		{
			get {return m_header;}
		}

		public bool Active {
			get {
				return m_header.Active;
			}
			set {
				// Does nothing without an owner or when the value already matches the header's
				// state.
				if (value != m_header.Active && Owner!=null) {
					if (value) {
						foreach (MdiTabPage page in Owner.Pages) {
							page.Header.Active = false;
							page.Container.Visible = false;
							// NoShowAll stops a later ShowAll on an ancestor from revealing hidden
							// pages.
							page.Container.NoShowAll=true;
						}
						Header.Active = true;
						Container.NoShowAll=false;
						Container.Visible = true;
					} else {
						Header.Active = false;
						Container.Visible = false;
						Container.NoShowAll=true;
					}
				}
			}
		}

		private int m_index = -1;
		public int Index {
			get {return m_index;}
			internal set {m_index = value;}
		}

		
		internal MdiTabWidget Owner { get => m_owner; set => m_owner = value;}
		
		public string Key {get {return m_key;}}
		public Gtk.EventBox  Container {get {return m_container;}}

		/// <summary>
		/// Leaves Header and Container null; the other constructors fill them.
		/// </summary>
		public MdiTabPage(string key)
		{
			m_key = key;
		}
		public MdiTabPage(string key, Gtk.Widget content) : this(key, string.Empty, content) { }
		public MdiTabPage(string key, string caption, Gtk.Widget content) : this(key)
		{
			m_header = new TabPageHeader(this, caption);
			m_container = new Gtk.EventBox();
			m_container.Add(content);
			m_container.VisibleWindow = false;

		}

		/// <summary>
		/// Key and caption both come from the control's Text.
		/// </summary>
		public MdiTabPage(MonoControl monoControl) : this(monoControl.Text)
		{
			m_header = new TabPageHeader(this, monoControl.Text);
			m_container = new Gtk.EventBox();
			m_container.Add(monoControl.Bin);
			m_container.VisibleWindow = false;
		}

    }
}
