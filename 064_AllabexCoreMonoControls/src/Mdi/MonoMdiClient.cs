using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.MonoControls.Mdi
{
	/// <summary>
	/// The client area of an MDI container form: every MDI child form added to it is shown as a
	/// tab page (caption from the form's Text); closing a tab closes its form.
	/// </summary>
	public class MonoMdiClient : MonoControl
	{
		private readonly MdiTabWidget m_tabs;

		public MonoMdiClient()
		{
			m_tabs = new MdiTabWidget(this) { HideOnEmpty = true };
			Add(m_tabs);
			Dock = MonoDockStyle.Fill;
		}

		/// <summary>
		/// The child controls; the forms among them are the MDI children.
		/// </summary>
		public new MonoMdiClientControlCollection Controls
		{
			get { return (MonoMdiClientControlCollection)base.Controls; }
		}

		public MonoForm[] MdiChildren
		{
			get { return base.Controls.OfType<MonoForm>().ToArray(); }
		}

		internal MdiTabWidget TabWidget
		{
			get { return m_tabs; }
		}

		/// <summary>
		/// The children are tab pages, which have no positions to cascade or tile: the pages are
		/// only laid out again.
		/// </summary>
		public void LayoutMdi(MonoMdiLayout value)
		{
			m_tabs.QueueResize();
		}

		protected override MonoControlCollection CreateControlsInstance()
		{
			return new MonoMdiClientControlCollection(this);
		}

		/// <summary>
		/// The controls of an MDI client: adding a form adds its tab page, removing it (or the
		/// form closing) takes the page out.
		/// </summary>
		public class MonoMdiClientControlCollection : MonoControlCollection
		{
			private readonly MonoMdiClient m_client;
			private readonly Dictionary<MonoControl, MdiTabPage> m_pages = new Dictionary<MonoControl, MdiTabPage>();

			public MonoMdiClientControlCollection(MonoMdiClient owner) : base(owner)
			{
				m_client = owner;
			}

			public override void Add(MonoControl value)
			{
				if (value == null || m_pages.ContainsKey(value))
					return;

				base.Add(value);

				MonoForm form = value as MonoForm;
				if (form == null)
					return;

				// The form's bin moves from wherever the base put it into the page.
				Gtk.Container parent = form.Bin.Parent as Gtk.Container;
				if (parent != null)
					parent.Remove(form.Bin);

				// its tab shows the close button (MdiTabWidget closes the form when it is pressed)
				MdiTabPage page = new MdiTabPage(form);
				page.Header.Closable = true;
				m_pages[form] = page;
				form.Disposed += OnFormDisposed;
				form.TextChanged += OnFormTextChanged;
				m_client.m_tabs.AddTab(page);
				m_client.m_tabs.ShowAll();
			}

			public override void Remove(MonoControl value)
			{
				MdiTabPage page;
				if (value != null && m_pages.TryGetValue(value, out page))
				{
					m_pages.Remove(value);
					value.Disposed -= OnFormDisposed;
					value.TextChanged -= OnFormTextChanged;
					m_client.m_tabs.DetachTab(page);
				}

				base.Remove(value);
			}

			/// <summary>
			/// The tab page of the form, or null.
			/// </summary>
			public MdiTabPage TabFromForm(MonoForm form)
			{
				MdiTabPage page;
				return form != null && m_pages.TryGetValue(form, out page) ? page : null;
			}

			private void OnFormDisposed(object sender, EventArgs e)
			{
				Remove((MonoControl)sender);
			}

			private void OnFormTextChanged(object sender, EventArgs e)
			{
				MdiTabPage page = TabFromForm(sender as MonoForm);
				if (page != null)
					page.Header.Text = ((MonoForm)sender).Text ?? string.Empty;
			}
		}
	}
}
