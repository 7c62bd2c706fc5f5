/*
 * Keeps the dock area panes of a manager in a linked order, where each pane's DockedBefore holds
 * the id of the pane after it and the last pane holds SentinalEnd. Add and AddRange insert panes
 * and then rebuild the order from those links. Remove restamps the links from the current order.
 * Panes stored before a manager exists are initialized and reported later by InitControl.
 */
using System;
using System.Collections;
using System.Linq;

namespace Allabex.Core.MonoControls.Dock
{
	#region MonoDockAreasCollection
	public class MonoDockAreasCollection : Shared.KeyedSubObjectsCollectionBase, IEnumerable
	{
		#region Private Variables

		private MonoDockManager m_manager;

		/// <summary>
		/// Marks a pane as last in the order. It never matches a real pane id, so FromId resolves
		/// it to null.
		/// </summary>
		internal static Guid SentinalEnd = new Guid("ffffffff-ffff-ffff-ffff-ffffffffffff");

		#endregion Private Variables

		#region Constructor (Internal)

		internal MonoDockAreasCollection()
		{
		}

		#endregion Constructor (Internal)

		public override bool IsReadOnly
		{
			get { return false; }
		}

		#region Public Properties
		public MonoDockAreaPane this[int index]
		{
			get {
				return this.GetItem(index) as MonoDockAreaPane;
			}
		}

		public MonoDockAreaPane this[string key]
		{
			get {
				return this.GetItem(key) as MonoDockAreaPane;
			}
		}
		
		protected override int InitialCapacity
		{
			get { return initialCapacity; }
		}
		#endregion Public Properties

		#region Private Methods
		/// <summary>
		/// Returns the index where the pane was stored. With Add, a reorder follows, so the pane's
		/// final position may differ.
		/// </summary>
		private int InternalInsertPane(MonoDockAreaPane pane, int index)
		{
			if( pane == null ) throw new ArgumentNullException();

			// We check to ensure that this pane hasn't already been added
            if (Contains(pane))
                return IndexOf(pane);

            // Before a manager is attached, a pane whose id string matches one already stored is
            // treated as a duplicate, and the existing pane's index is returned.
            if (m_manager == null)
            {
                foreach (MonoDockAreaPane p in this)
                {
                    if (pane.InternalIdString == p.InternalIdString)
                        return IndexOf(p);
                }
            }

			// We also can't add this pane if it belongs to another manager
			if( pane.Manager != null && m_manager != null && pane.Manager != m_manager )
				throw new NotSupportedException();

			// Clamped the same way as pane inserts: with Count 2, index 5 becomes 2 and -1 becomes
			// 0.
			if( index > Count )
				index = Count;
			else if( index < 0 )
				index = 0;

			InternalInsert(index, pane);

			pane.SubObjectPropChanged += new Shared.SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);

			if (m_manager != null)
			{
				pane.InitControl(m_manager);
				m_manager.PaneAdded(pane);
			}

			return index;
		}

		/// <summary>
		/// An empty id, or one matching no pane in the list, yields null, and the reorder treats
		/// that pane as free to place.
		/// </summary>
		private static MonoDockAreaPane FromId(Guid id, IList collection)
		{
			if (id != Guid.Empty) 
			{
				return collection.Cast<MonoDockAreaPane>().FirstOrDefault(pane => pane.InternalId == id);
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the order back to front. Each pass picks one remaining pane and inserts it at
		/// index 0, so the first pick ends up last. For A→B, B→C and C→SentinalEnd: C is picked
		/// first (its link resolves to null), then B (its link is C), then A, giving [A, B, C].
		/// </summary>
		private void RepositionBasedOnDockedBefore()
		{
			int count = Count;
			if (count == 0)
				return;

			// The snapshot keeps every pane resolvable by FromId while storage is emptied and
			// panes are taken out of the unordered list.
			ArrayList unordered = new ArrayList(All);
			ArrayList original = unordered.Clone() as ArrayList;

			InternalClear();

			MonoDockAreaPane insert_after = null;
			for (int i = 0; i < count; i++)
			{
				MonoDockAreaPane next = null;
				for (int j = unordered.Count - 1; j >= 0; j--) 
				{
					MonoDockAreaPane candidate = (MonoDockAreaPane)unordered[j];
					MonoDockAreaPane ibefore = FromId(candidate.DockedBefore, original); // will be null or the previous pane to candidate
					// take the item that will place itself before insert_after or
					// a top level one. we do this to compensates the *potential* 
					// for filled panes that need to come after a floating, docked 
					// to the far left, right, or bottom pane
					if (ibefore == null || ibefore == insert_after) // must come directly after insert_after
					{
						// A pane with no resolvable successor, or whose successor is the pane
						// placed last, is taken at once.
						next = candidate;
						break;
					}
					// if we haven't found a pane to take after insert_after ourselves then take this one.
					// but favor the non-SentinalEnd panes over SentinalEnd ones
					// so that floating/sticking panes are "matched" first and then filled ones
					else if (next == null)
					{
						// When nothing matches, a fallback is kept. Later candidates in the
						// backward scan replace it unless it carries SentinalEnd, so a pane always
						// gets placed on each pass.
						next = candidate;
					} 
					else if (next != null && next.DockedBefore != SentinalEnd)
					{
						next = candidate;
					}
				}
				InternalInsert(0, next);
				unordered.Remove(next);
				insert_after = next;
			}

			// The links are restamped so they match the order just built.
			UpdateDockAreaPositions();
		}

		private void UpdateDockAreaPositions()
		{
			MonoDockAreaPane insert_after = null;
			for (int j = Count - 1; j >= 0; j--) 
			{
				MonoDockAreaPane pane = this[j];
				// Walking from the end, the last pane gets SentinalEnd and each earlier pane gets
				// the id of the pane that follows it.
				pane.DockedBefore = (insert_after != null)?insert_after.InternalId:SentinalEnd;
				insert_after = pane;
			}
		}
		#endregion Private Methods
		
		#region Internal Methods
		/// <summary>
		/// Reassigning the same manager is a no-op. Otherwise every stored pane is initialized with
		/// the new manager and, if that manager is non-null, reported to it.
		/// </summary>
		internal void InitControl(MonoDockManager manager)
		{
			if (manager == m_manager)	return;
			
			m_manager = manager;
			
			foreach (MonoDockAreaPane pane in this)
			{
				pane.InitControl(m_manager);

				if (m_manager != null) m_manager.PaneAdded(pane);
			}
		}
		#endregion Internal Methods

		#region Public Methods
		public int Add(MonoDockAreaPane pane)
		{
			int index  = InternalInsertPane(pane, Count);
			RepositionBasedOnDockedBefore();
            // Once the links are reordered, the pane is also handed to the frame control, which
            // creates its visible dock item.
            this.m_manager.DockFrameControl.AddItem(pane);
			return index;
		}

		public void AddRange(MonoDockAreaPane[] panes)
		{
			foreach( MonoDockAreaPane pane in panes )
			{
				this.InternalInsertPane(pane, Count);
			}

			// Batch inserts share a single reorder and are not passed to the frame control here.
			this.RepositionBasedOnDockedBefore();
		}

		public MonoDockAreaPane Add(DockedLocation location)
		{
			return Add(location, null);
		}

		public MonoDockAreaPane Add(DockedLocation location, string key)
		{
			MonoDockAreaPane pane = new MonoDockAreaPane(location, key);
			Add(pane);
			return pane;
		}

		/// <summary>
		/// Links and handlers are reset, and the manager notified, only when a manager is attached.
		/// Storage is emptied in every case.
		/// </summary>
		public void Clear()
		{
			if( m_manager != null )
			{
				foreach(MonoDockAreaPane pane in this)
				{
					pane.DockedBefore = Guid.Empty;
					pane.SubObjectPropChanged -= new Shared.SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
					m_manager.PaneRemoved(pane);
				}
			}

			InternalClear();
		}

		public void Insert(MonoDockAreaPane pane, int index)
		{
			InternalInsertPane(pane, index);
		}

		public void Remove(string key)
		{
			MonoDockAreaPane pane = this[key];
			Remove(pane);
		}

		public void Remove(MonoDockAreaPane pane)
		{
			if( !Contains(pane) )
				throw new ArgumentException();

			pane.SubObjectPropChanged -= new Shared.SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
			// The removed pane's link is wiped, and the remaining panes are restamped so the pane
			// that used to point at it now points at its new successor.
			pane.DockedBefore = Guid.Empty;

			if( m_manager != null )
			{
				m_manager.PaneRemoved(pane);
			}

			InternalRemove(pane);
			UpdateDockAreaPositions();
		}

		public void RemoveAt(int index)
		{
			Remove(this[index]);
		}

		public DockAreaPaneEnumerator GetEnumerator()
		{
			return new DockAreaPaneEnumerator(this);
		}
		#endregion Public Methods

		protected override object[] CreateArray()
		{
			return new MonoDockAreaPane[Count];
		}

		protected override void OnSubObjectPropChanged(Shared.PropChangeInfo propChange)
		{
			if( propChange.Source is MonoDockAreaPane )
			{
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private const int initialCapacity = 5;
	}
	#endregion MonoDockAreasCollection

	#region DockAreaPaneEnumerator
	public class DockAreaPaneEnumerator : Shared.DisposableObjectEnumeratorBase
	{
		#region Construction

		public DockAreaPaneEnumerator(MonoDockAreasCollection collection) : base(collection)
		{
		}

		#endregion Construction

		public MonoDockAreaPane Current
		{
			get { return (MonoDockAreaPane) ((IEnumerator)this).Current; }
		}
	}
	#endregion
}
