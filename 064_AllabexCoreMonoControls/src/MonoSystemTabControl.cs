/*
 * Presents a GTK Notebook as a tab control built on MonoControl. The control keeps its pages in a
 * growable array in tab order, alongside the notebook's own pages. The nested collection is the
 * public way in: it keeps the array, the notebook and the Controls list in step. Before
 * IsHandleCreated is true, pages go only into the array; after that they are also put into the
 * notebook. Each notebook page switch is mapped back to its MonoTabPage and raised as the
 * Selecting event. Handlers are kept in the base Events list under static key objects.
 */
using System;
using System.Drawing.Design;
using System.Collections;
using Gtk;
using Object = System.Object;

namespace Allabex.Core.MonoControls
{
	public class MonoSystemTabControl : MonoControl
	{
		/// <summary>
		/// The GTK widget that shows the pages. It is created once in the constructor and added as
		/// this control's child.
		/// </summary>
		private readonly Notebook			m_notebook;

		private int							m_tabPageCount;
		/// <summary>
		/// Pages in tab order. Only the first m_tabPageCount slots are in use; any slots after them
		/// are spare capacity or null.
		/// </summary>
		private MonoTabPage[]					m_tabPages;

		private readonly MonoTabPageCollection	m_tabCollection;

		/// <summary>
		/// Keys into the base Events list. Each event stores its handlers under its own key object,
		/// so the keys must stay distinct.
		/// </summary>
		private static readonly object		EVENT_DESELECTED	= new object();
		private static readonly object		EVENT_DESELECTING	= new object();
		private static readonly object		EVENT_SELECTED		= new object();
		private static readonly object		EVENT_SELECTING		= new object();
		
		#region Events
		
		public event TabControlCancelEventHandler Selecting
		{
			add => Events.AddHandler(EVENT_SELECTING, value);
			remove => Events.RemoveHandler(EVENT_SELECTING, value);
		}

		public event TabControlEventHandler Selected
		{
			add => Events.AddHandler(EVENT_SELECTED, value);
			remove => Events.RemoveHandler(EVENT_SELECTED, value);
		}

		public MonoSystemTabControl() : base()
		{
			// CurrentPage -1 starts with no page selected. Scrollable lets the tab strip scroll
			// when there are more tabs than fit.
			m_notebook = new Notebook { CanFocus = true, CurrentPage = -1, Visible = true, Scrollable = true };
			// Every notebook page switch passes through this handler, which raises Selecting.
			m_notebook.SwitchPage += m_notebook_SwitchPage;
			m_tabCollection = new MonoTabPageCollection(this);

			Add(m_notebook);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The getter returns the notebook's page, or -1 when none is selected. The setter ignores
		/// values outside 0..count-1; with 3 pages, setting 3 or -1 leaves the selection as it is.
		/// </summary>
		public int SelectedIndex
		{
			get => m_notebook.CurrentPage;
			set
			{
				if (value >= 0 && value < m_tabPageCount) m_notebook.CurrentPage = value;
			}
		}

		public MonoTabPageCollection Tabs => m_tabCollection;

		public int TabCount => m_tabPageCount;

		#endregion
		
		#region Private

		/// <summary>
		/// Maps the notebook page number back to its MonoTabPage through the MonoBin's Owner. A
		/// page whose owner is not a MonoTabPage raises no event.
		/// </summary>
		private void m_notebook_SwitchPage(object o, SwitchPageArgs args)
		{
			Widget page = m_notebook.GetNthPage((int)args.PageNum);
			if (page is MonoBin tabPage)
			{
				var tp = tabPage.Owner as MonoTabPage;
				if (tp != null)
				{
					OnSelecting(new TabControlCancelEventArgs(tp, (int)args.PageNum, false, TabControlAction.Selecting));
				}
			}
		}
		

		protected virtual void OnSelecting(TabControlCancelEventArgs e)
		{
			// Null when no handler is attached, so the call is skipped.
			var eh = (TabControlCancelEventHandler)Events[EVENT_SELECTING];
			eh?.Invoke(this, e);
		}
		
		#endregion

		#region Internal

		/// <summary>
		/// The text is markup-escaped before it goes into the span, so characters such as &lt; or
		/// &amp; show as written rather than being parsed. Null text gives an empty label. Returns
		/// the index the notebook assigned.
		/// </summary>
		internal new int AddNativeTabPage(MonoTabPage tabPage)
		{
			var text = tabPage.Text == null ? string.Empty : GLib.Markup.EscapeText(tabPage.Text);
			var label = new Label
			{
				UseMarkup = true,
				Markup = "<span font-family='Arial' color='black' size='8345'>" + text + "</span>",
				CanFocus = false,
				NoShowAll = false,
				Visible = true
			};
			int index = m_notebook.AppendPage(tabPage.Bin, label);
			// ShowAll makes the new page and its label visible.
			m_notebook.ShowAll();
			return index;
		}
		
		/// <summary>
		/// Appends to the notebook first, then stores the page in the array at the notebook's
		/// index, so the two stay aligned. A negative index leaves the array unchanged.
		/// </summary>
		internal int AddTabPage(MonoTabPage tabPage)
		{
			var index = AddNativeTabPage(tabPage);

			if (index >= 0)
			{
				Insert(index, tabPage);
			}
			return index;
		}

		internal void Insert(int index, MonoTabPage tabPage)
		{
			
			// The first insert allocates 4 slots, and each time the array is full it doubles: the
			// fifth page grows it from 4 to 8.
			if (m_tabPages == null) m_tabPages = new MonoTabPage[4];
			else if (m_tabPages.Length == m_tabPageCount)
			{
				MonoTabPage[] newPages = new MonoTabPage[m_tabPageCount * 2];
				Array.Copy(m_tabPages, 0, newPages, 0, m_tabPageCount);
				m_tabPages = newPages;
			}
			// Shifts the tail right by one to open a slot. With a count of 3 and an index of 1,
			// items 1..2 move to 2..3.
			if (index < m_tabPageCount) Array.Copy(m_tabPages, index, m_tabPages, index + 1, m_tabPageCount - index);
			m_tabPages[index] = tabPage;
			m_tabPageCount++;
		}
		
		/// <summary>
		/// With a count of 3, removing index 0 drops the count to 2, moves items 1..2 to 0..1 and
		/// clears slot 2. The notebook is changed only once a handle exists.
		/// </summary>
		internal void RemoveTabPage(int index)
		{
			if (index < 0 || index >= m_tabPageCount) throw new ArgumentOutOfRangeException("index");
			m_tabPageCount--;
			if (index < m_tabPageCount)	Array.Copy(m_tabPages, index + 1, m_tabPages, index, m_tabPageCount - index);
			m_tabPages[m_tabPageCount] = null;
			if (IsHandleCreated) m_notebook.RemovePage(index);
		}

		/// <summary>
		/// Linear search using Equals. Returns -1 when the page is absent or the array has not been
		/// created yet.
		/// </summary>
		internal int FindTabPage(MonoTabPage tabPage)
		{
			if (m_tabPages != null)
			{
				for (var i = 0; i < m_tabPageCount; i++)
				{
					if (m_tabPages[i].Equals(tabPage)) return i;
				}
			}
			return -1;
		}

		internal MonoTabPage GetTabPage(int index)
		{
			// Only the counted slots are valid, so spare capacity is never returned.
			if (index < 0 || index >= m_tabPageCount) throw new ArgumentOutOfRangeException();
			return m_tabPages[index];
		}

		internal MonoTabPage[] GetTabPages()
		{
			return (MonoTabPage[])GetItems();
		}
		
		public MonoControl GetControl(int index)
		{
			return GetTabPage(index);
		}
		
		/// <summary>
		/// Returns a new array holding just the counted pages, so callers can't change the internal
		/// array. It is empty when there are no pages.
		/// </summary>
		protected virtual object[] GetItems()
		{
			MonoTabPage[] localPages = new MonoTabPage[m_tabPageCount];
			if (m_tabPageCount > 0) Array.Copy(m_tabPages, 0, localPages, 0, m_tabPageCount);
			return localPages;
		}

		/// <summary>
		/// Replaces the notebook page at the same index by removing it and inserting the new one,
		/// with a plain-text label. The Controls list is not touched.
		/// </summary>
		private void SetTabPage(int index, MonoTabPage value)
		{
			m_notebook.RemovePage(index);
			m_notebook.InsertPage(value.Bin, new Label(value.Text) {CanFocus = false }, index);
			m_tabPages[index] = value;
		}
		#endregion

		#region MonoTabPageCollection impl
		
		/// <summary>
		/// Holds no pages itself: every read and write goes through the owning control's array and
		/// notebook.
		/// </summary>
		public class MonoTabPageCollection : IList, ICollection, IEnumerable
		{
			private readonly MonoSystemTabControl m_owner;

			#region Properties
			bool ICollection.IsSynchronized => false;

			object ICollection.SyncRoot => this;

			bool IList.IsFixedSize => false;

			object IList.this[int index]
			{
				get => this[index];
				set
				{
					if (!(value is MonoTabPage)) throw new ArgumentException("value");
					this[index] = (MonoTabPage)value;
				}
			}
			
			/// <summary>
			/// The index of the last key match in IndexOfKey, or -1. It lets repeated lookups of
			/// the same key skip the scan.
			/// </summary>
			private int m_lastAccessedIndex = -1;

			public MonoTabPageCollection(MonoSystemTabControl owner)
			{
				if (owner == null) throw new ArgumentNullException("owner");
				m_owner = owner;
			}
			
			public int Count => m_owner.m_tabPageCount;

			public bool IsReadOnly => false;

			public virtual MonoTabPage this[int index]
			{
				get => m_owner.GetTabPage(index);
				set => m_owner.SetTabPage(index, value);
			}
			
			
			/// <summary>
			/// A null, empty or unknown key returns null instead of throwing.
			/// </summary>
			public virtual MonoTabPage this[string key]
			{
				get
				{
					if (!string.IsNullOrEmpty(key))
					{
						var index = IndexOfKey(key);
						if (IsValidIndex(index))
						{
							return this[index];
						}
					}
					return null;
				}
			}

			#endregion
			
			#region Methods
			
			public void Add(string text)
			{
				MonoTabPage tabPage = new MonoTabPage
				{
					Text = text
				};
				Add(tabPage);
			}

			public void Add(MonoTabPage value)
			{
				if (value == null) throw new ArgumentNullException("value");

				var tabPage = (MonoTabPage)value;
				// With a handle, the page goes into the notebook and then into the array. Without
				// one, it is only appended to the array.
				if (m_owner.IsHandleCreated) m_owner.AddTabPage(tabPage);
				else m_owner.Insert(m_owner.TabCount, tabPage);

				m_owner.Controls.Add(tabPage);

				// Bounds are set only once a handle exists, sizing the page to the control's
				// display area.
				if (m_owner.IsHandleCreated) tabPage.Bounds = m_owner.DisplayRectangle;
			}
			
			public void Add(string key, string text)
			{
				MonoTabPage tabPage = new MonoTabPage
				{
					Name = key,
					Text = text
				};
				Add(tabPage);
			}

			public void Add(string key, string text, int imageIndex)
			{
				MonoTabPage tabPage = new MonoTabPage
				{
					Name = key,
					Text = text
				};
				Add(tabPage);
			}

			public void Add(string key, string text, string imageKey)
			{
				MonoTabPage tabPage = new MonoTabPage
				{
					Name = key,
					Text = text
				};
				Add(tabPage);
			}

			/// <summary>
			/// Pages are added one at a time, in order. A null element throws partway through, and
			/// the pages before it stay added.
			/// </summary>
			public void AddRange(MonoTabPage[] pages)
			{
				if (pages == null)
					throw new ArgumentNullException("pages");
				foreach (MonoTabPage page in pages)
					this.Add(page);
			}

			public virtual void Clear()
			{
			}
			
			
			public bool Contains(MonoTabPage page)
			{
				if (page == null) throw new ArgumentNullException("value");
				return (this.IndexOf(page) != -1);
			}
			
			public virtual bool ContainsKey(string key)
			{
				return IsValidIndex(IndexOfKey(key));
			}

			/// <summary>
			/// Enumerates a snapshot copy, so adding or removing pages during enumeration does not
			/// affect it.
			/// </summary>
			public IEnumerator GetEnumerator()
			{
				MonoTabPage[] localPages = m_owner.GetTabPages();
				if (localPages != null) return localPages.GetEnumerator();
				return (new MonoTabPage[0]).GetEnumerator();
			}
			
			/// <summary>
			/// Scans by position. Each this[i] goes through GetTabPage, which checks the index.
			/// </summary>
			public int IndexOf(MonoTabPage page)
			{
				if (page == null) throw new ArgumentNullException("value");
				for (var i = 0; i < Count; i++)
				{
					if (this[i] != page) continue;
					return i;
				}
				return -1;
			}

			/// <summary>
			/// The match ignores case. The cached index is tried first, so looking up the same key
			/// again costs one comparison. A miss resets the cache to -1.
			/// </summary>
			public virtual int IndexOfKey(string key)
			{
				if (!string.IsNullOrEmpty(key))
				{
					if (IsValidIndex(m_lastAccessedIndex) && string.Compare(this[m_lastAccessedIndex].Name, key, true) == 0)
					{
						return m_lastAccessedIndex;
					}
					for (var i = 0; i < Count; i++)
					{
						if (string.Compare(this[i].Name, key, true) == 0)
						{
							m_lastAccessedIndex = i;
							return i;
						}
					}
					m_lastAccessedIndex = -1;
				}
				return -1;
			}
			
			public void Insert(int index, string text)
			{
				MonoTabPage tabPage = new MonoTabPage
				{
					Text = text
				};
				Insert(index, tabPage);
			}

			/// <summary>
			/// This adds the page to the page array, to the notebook once a handle exists, and to
			/// Controls, where it is reordered.
			/// </summary>
			public void Insert(int index, MonoTabPage tabPage)
			{
				// The array is updated first; the notebook gets the page only once a handle
				// exists.
				m_owner.Insert(index, tabPage);
				if (m_owner.IsHandleCreated)
				{
					m_owner.m_notebook.InsertPage(tabPage.Bin, new Label(tabPage.Text) { CanFocus = false }, index);
					m_owner.m_notebook.ShowAll();
				}
				try
				{
					m_owner.Controls.Add(tabPage);
				}
				finally
				{
				}
				// Moves the page to the same position in Controls, so the Controls order follows
				// the tab order.
				m_owner.Controls.SetChildIndex(tabPage, index);
			}

			public void Insert(int index, string key, string text)
			{
				MonoTabPage tabPage = new MonoTabPage
				{
					Name = key,
					Text = text
				};
				Insert(index, tabPage);
			}

			public void Insert(int index, string key, string text, int imageIndex)
			{
				MonoTabPage tabPage = new MonoTabPage
				{
					Name = key,
					Text = text
				};
				Insert(index, tabPage);
			}

			public void Insert(int index, string key, string text, string imageKey)
			{
				MonoTabPage tabPage = new MonoTabPage
				{
					Name = key,
					Text = text
				};
				Insert(index, tabPage);
			}
			
			private bool IsValidIndex(int index)
			{
				return index >= 0 && index < Count;
			}

			public void Remove(MonoTabPage value)
			{
				if (value == null)
					throw new ArgumentNullException("value");

				var page = (MonoTabPage)value;
				m_owner.Controls.Remove(value);
				// The page is taken out of Controls before its tab index is looked up. A page that
				// isn't in the array is left out of Controls but otherwise unchanged.
				var index = this.m_owner.FindTabPage(page);
				int selectedIndex = m_owner.SelectedIndex;
				if (index != -1)
				{
					m_owner.RemoveTabPage(index);
					// If the removed page was selected, the first page is selected. When no pages
					// remain, the count is 0 and the setter ignores the 0.
					if (index == selectedIndex) m_owner.SelectedIndex = 0;
				}
			}

			public void RemoveAt(int index)
			{
				// Removes the same position from Controls and from the tab array.
				m_owner.Controls.RemoveAt(index);
				m_owner.RemoveTabPage(index);
			}
			
			public virtual void RemoveByKey(string key)
			{
				var index = IndexOfKey(key);
				if (IsValidIndex(index))
				{
					RemoveAt(index);
				}
			}

			void ICollection.CopyTo(Array dest, int index)
			{
				// Copies a snapshot of the counted pages into dest, starting at index. Nothing is
				// copied when the collection is empty.
				if (Count > 0) Array.Copy(m_owner.GetTabPages(), 0, dest, index, Count);
			}

			int IList.Add(object value)
			{
				if (!(value is MonoTabPage))
					throw new ArgumentException("value");

				Add((MonoTabPage)value);
				// Returns the page's index after adding it, found by a scan.
				return IndexOf((MonoTabPage)value);
			}

			bool IList.Contains(Object page)
			{
				return page is MonoTabPage && Contains((MonoTabPage)page);
			}

			int IList.IndexOf(Object page)
			{
				return page is MonoTabPage ? IndexOf((MonoTabPage)page) : -1;
			}

			void IList.Insert(int index, Object tabPage)
			{
				if (!(tabPage is MonoTabPage))
					throw new ArgumentException("tabPage");

				Insert(index, (MonoTabPage)tabPage);
			}

			void IList.Remove(object value)
			{
				// Values that are not MonoTabPage are ignored without an error.
				if (value is MonoTabPage) Remove((MonoTabPage)value);
			}

			#endregion
		}

		#endregion
	}
}
