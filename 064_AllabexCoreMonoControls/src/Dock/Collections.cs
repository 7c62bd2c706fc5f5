/*
 * Defines the designer type converter for dockable panes, the ordered collection of child panes
 * owned by a group pane, and a typed enumerator over that collection. Every insert goes through
 * InternalInsertPane. It checks the pane, stores it at a clamped index, tells the owner group pane
 * (ItemAdded), subscribes to the pane's property-change event and, once a manager is attached,
 * initializes the pane and reports it to the manager. Removal mirrors this: the pane is
 * unsubscribed, the manager and owner are notified, and the active tab is re-checked. InitControl
 * attaches the manager after the fact and re-parents existing panes according to the owner's
 * docked state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace Allabex.Core.MonoControls.Dock
{
	#region PaneBaseConverter
	public class PaneBaseConverter : ExpandableObjectConverter
	{
		public PaneBaseConverter()
		{
		}

		/// <summary>
		/// InstanceDescriptor is always reported as supported, even for pane types that turn out to
		/// lack the required constructor; ConvertTo then falls back to the base converter.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if( destinationType == typeof(InstanceDescriptor) )
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if( destinationType == null )
			{
				throw new ArgumentNullException();
			}

			if( destinationType == typeof(InstanceDescriptor) && value is MonoDockablePaneBase )
			{
				MonoDockablePaneBase pane = (MonoDockablePaneBase) value;
				// Only a public constructor with exactly (Guid, Guid, int, Guid, int) is accepted.
				// Its arguments come in order from the pane's id and its floating and docked
				// parent ids and indexes, so designer serialization can rebuild the pane with its
				// parent links.
				ConstructorInfo ci = value.GetType().GetConstructor(
					new Type[] {typeof(Guid), typeof(Guid), typeof(int), typeof(Guid), typeof(int)});
				
				if( ci != null )
				{
					return new InstanceDescriptor(ci, new object[] {
					                                               pane.InternalId, 
					                                               pane.ParentFloatingId,
					                                               pane.ParentFloatingIndex,
					                                               pane.ParentDockedId,
					                                               pane.ParentDockedIndex
																   }, false );
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion

	#region DockablePanesCollection
	/// <summary>
	/// The owner pane is fixed at construction and must not be null. The manager stays null until
	/// InitControl is called, and until then panes are stored without being initialized or reported
	/// to any manager.
	/// </summary>
	public class MonoDockablePanesCollection : Shared.KeyedSubObjectsCollectionBase
	{
		#region Private Members
		private MonoDockManager manager = null;
		private int initialCapacity = 5;
		private MonoDockableGroupPane ownerPane = null;
		#endregion

		#region Constructor
		internal MonoDockablePanesCollection(MonoDockableGroupPane pane)
		{
			if( pane == null ) throw new ArgumentNullException();
			this.ownerPane = pane;
		}
		#endregion Constructor

		public override bool IsReadOnly
		{
			get { return false; }
		}

		#region Public Properties
		public MonoDockablePaneBase this[int index]
		{
			get {
				return this.GetItem(index) as MonoDockablePaneBase;
			}
		}

		public MonoDockablePaneBase this[string key]
		{
			get {
				return this.GetItem(key) as MonoDockablePaneBase;
			}
		}
		
		protected override int InitialCapacity
		{
			get { return this.initialCapacity; }
		}
		#endregion Public Properties

		/// <summary>
		/// Typed as panes, so Clear can cast All to a pane array.
		/// </summary>
		protected override object[] CreateArray()
		{
			return new MonoDockablePaneBase[Count];
		}

		#region Internal Methods
		internal void InitControl(MonoDockManager mgr, MonoDockableGroupPane owrPane)
		{
			// Calling this again with the same manager does nothing, so panes are not re-parented
			// or initialized twice.
			if( mgr == this.manager )	return;

			this.manager = mgr;
			this.ownerPane = owrPane;
			foreach( MonoDockablePaneBase pane in this )
			{
				if (this.manager != null)
				{
					// A floating owner makes each child's parent link floating; any other docked
					// state makes it docked.
					if( this.ownerPane.DockedState == Dock.DockedState.Floating )
						pane.SetParentFloating( this.ownerPane );
					else
						pane.SetParentDocked( this.ownerPane );
				}
				pane.InitControl(this.manager);
			}
		}
		#endregion Internal Methods

		#region Private Methods
		/// <summary>
		/// Returns the index the pane ended up at. A pane that is already present returns its
		/// existing index without any notifications. Area panes, panes bound to a different
		/// manager, panes that already have a parent, and panes the owner refuses all throw
		/// NotSupportedException.
		/// </summary>
		private int InternalInsertPane(MonoDockablePaneBase pane, int index)
		{
			if( pane == null ) throw new ArgumentNullException();

			if( pane is MonoDockAreaPane )
				throw new NotSupportedException();

			if( Contains(pane) )
				return IndexOf(pane);

			if( pane.Manager != null && this.manager != null && pane.Manager != this.manager )
				throw new NotSupportedException();

			if( pane.Parent != null )
				throw new NotSupportedException();

			if( !this.ownerPane.CanParent(pane) )
					throw new NotSupportedException();

			// An out-of-range index is clamped rather than rejected. With Count 3, index 10
			// becomes 3 (append) and index -2 becomes 0.
			if( index > Count )
					index = Count;
			else if( index < 0 )
				index = 0;

			InternalInsert(index, pane);
			this.ownerPane.ItemAdded(pane);

			// The handler is attached only after a successful insert, and Remove and Clear detach
			// it again.
			pane.SubObjectPropChanged += new Shared.SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);

			if( this.manager != null )
			{
				pane.InitControl(manager);
				this.manager.PaneAdded(pane);
			}

			return index;
		}
		#endregion Private Methods

		#region Public Methods
		public int Add(MonoDockablePaneBase pane)
		{
			int index = InternalInsertPane(pane, Count);
			this.ownerPane.EnsureActiveTabIsSelected();

            // Add control.
            var areaPane = this.ownerPane as MonoDockAreaPane;
            var controlPane = pane as MonoDockableControlPane;

            // When the owner is a dock area with a frame item, the added control pane's widget
            // replaces the item's content, so the last control pane added is the one shown.
            if (areaPane != null && controlPane != null && 
                areaPane.DockItem != null)
            {
                areaPane.DockItem.Content = controlPane.Control.Bin;
            }

            return index;
		}

		public void AddRange(MonoDockablePaneBase[] panes)
		{
			foreach( MonoDockablePaneBase pane in panes )
			{
				// Notifications for each pane happen per insert, but the active tab is checked
				// only once after the whole batch.
				InternalInsertPane(pane, Count);
			}
			this.ownerPane.EnsureActiveTabIsSelected();
		}

		/// <summary>
		/// Runs in three phases. First every pane is unsubscribed, announced to the owner as
		/// removing and reported to the manager. Then storage is emptied. Then ItemRemoved fires
		/// for each pane, once the collection no longer holds any of them.
		/// </summary>
		public void Clear()
		{
			MonoDockablePaneBase[] panes = null;

			if( Count > 0 )
			{
				// The cast works because CreateArray builds a pane-typed array.
				panes = (MonoDockablePaneBase[]) All;
				foreach( MonoDockablePaneBase pane in panes )
				{
					pane.SubObjectPropChanged -= new Shared.SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
					this.ownerPane.ItemRemoving(pane);
					if (this.manager != null) this.manager.PaneRemoved(pane);
				}
			}

			InternalClear();

			if( panes != null )
			{
				foreach( MonoDockablePaneBase pane in panes )
				{
					this.ownerPane.ItemRemoved(pane);
				}
			}

			this.ownerPane.EnsureActiveTabIsSelected();
		}

		public void Insert(MonoDockablePaneBase pane, int index)
		{
			InternalInsertPane(pane, index);
		}

		public void Remove(string key)
		{
			Remove(this[key]);
		}

		/// <summary>
		/// Throws ArgumentException for a pane not in this collection. The manager hears of the
		/// removal before the owner's ItemRemoving, and ItemRemoved runs only after the pane has
		/// left storage.
		/// </summary>
		public void Remove(MonoDockablePaneBase pane)
		{
			if( !Contains(pane) )
				throw new ArgumentException();

			pane.SubObjectPropChanged -= new Shared.SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);

			if( this.manager != null )
			{
				this.manager.PaneRemoved(pane);
			}

			this.ownerPane.ItemRemoving(pane);
			InternalRemove(pane);
			this.ownerPane.ItemRemoved(pane);
			this.ownerPane.EnsureActiveTabIsSelected();
		}

		public void RemoveAt(int index)
		{
			Remove(this[index]);
		}

		public int GetVisibleCount()
		{
			int count = 0;

			foreach( MonoDockablePaneBase pane in this )
			{
				if( !pane.IsVisible )
					continue;
				count++;
			}

			return count;
		}

		public int GetUnpinnedCount()
		{
			int count = 0;

			foreach( MonoDockablePaneBase pane in this )
			{
				if( pane.IsUnpinned )
					count++;
			}

			return count;
		}

		public DockablePaneBaseEnumerator GetEnumerator()
		{
			return new DockablePaneBaseEnumerator(this);
		}

		/// <summary>
		/// Counts only visible panes. For [A visible, B hidden, C visible], C gives 1. A hidden or
		/// absent pane gives -1, because hidden panes are skipped before the comparison.
		/// </summary>
		public int GetVisiblePosition(MonoDockablePaneBase pane)
		{
			int pos = 0;
			foreach( MonoDockablePaneBase p in this )
			{
				if( !p.IsVisible )
					continue;

				if( p == pane )
					return pos;

				pos++;
			}
			return -1;
		}
		#endregion Public Methods
	}
	#endregion

	#region DockablePaneBaseEnumerator
	/// <summary>
	/// Adds a Current typed as a pane over the shared disposable enumerator, so foreach over the
	/// collection yields panes without casts.
	/// </summary>
	public class DockablePaneBaseEnumerator : Shared.DisposableObjectEnumeratorBase
	{
		#region Construction

		public DockablePaneBaseEnumerator(MonoDockablePanesCollection collection) : base(collection)
		{
		}

		#endregion Construction

		public MonoDockablePaneBase Current
		{
			get { return (MonoDockablePaneBase) ((IEnumerator)this).Current; }
		}
	}
	#endregion
}
