using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoGtkStatusBar
{
	/// <summary>
	/// Panels of one status bar, kept in insertion order and findable by index or by key. Adding,
	/// inserting, removing and clearing all go through this class, so that the panel's change
	/// handler and owner are wired or unwired together with the list.
	/// </summary>
	public class MonoStatusPanelsCollection : KeyedSubObjectsCollectionBase, IList
	{
		readonly MonoStatusBar owningControl;

		#region Constructor

		/// <summary>
		/// The collection is bound to one status bar for its whole life. Panels added here are
		/// initialised against that bar.
		/// </summary>
		public MonoStatusPanelsCollection(MonoStatusBar owningControl)
		{
			if (owningControl is null) throw new ArgumentNullException();
			this.owningControl = owningControl;
		}

		#endregion

		#region Properties

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Reading returns the base array. Assigning a whole array is refused, because it would
		/// bypass the key check and handler wiring in AddHelper.
		/// </summary>
		public override object[] All
		{
			get { return base.All; }
			set { throw new NotSupportedException(); }
		}

		protected override int InitialCapacity
		{
			get { return 3; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		internal MonoStatusBar OwningControl
		{
			get { return owningControl; }
		}

		/// <summary>
		/// Set by index is refused for the same reason. Get yields null when the stored item is not
		/// a MonoStatusPanel.
		/// </summary>
		public object this[int index]
		{
			get { return GetItem(index) as MonoStatusPanel; }
			set { throw new NotSupportedException(); }
		}

		public MonoStatusPanel this[string key]
		{
			get { return GetItem(key) as MonoStatusPanel; }
		}

		#endregion

		# region Invoke event

		/// <summary>
		/// Property changes raised by any child panel are forwarded to the status bar as a change
		/// of its Panel property.
		/// </summary>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
			NotifyPropChange(MonoStatusBarPropertyIds.Panel, propChangeInfo);
		}

		#endregion

		#region Create Array

		/// <summary>
		/// The typed array lets base.All hand back MonoStatusPanel[] rather than object[].
		/// </summary>
		protected override object[] CreateArray()
		{
			return new MonoStatusPanel[Count];
		}

		#endregion

		#region Public methods

		/// <summary>Add new MonoStatusPanel in status bar.</summary>
		/// <returns>Returns a newly created MonoStatusPanel.</returns>
		/// <remarks>key of new panel set its to empty string. style set to Text.</remarks>
		public MonoStatusPanel Add()
		{
			return Add(string.Empty, string.Empty, MonoPanelStyle.Text);
		}

		/// <summary>Add new MonoStatusPanel in status bar.</summary>
		/// <param name="key">New panel's unique key.</param>
		/// <returns>Returns a newly created MonoStatusPanel.</returns>
		public MonoStatusPanel Add(string key)
		{
			return Add(key, string.Empty, MonoPanelStyle.Text);
		}

		/// <summary>Add new MonoStatusPanel in status bar.</summary>
		/// <param name="style">New panel's style.</param>
		/// <returns>Returns a newly created MonoStatusPanel.</returns>
		/// <remarks>style - obtains or sets MonoStatusPanel style from MonoPanelStyle enum (See also <see cref="MonoPanelStyle"/>).</remarks>
		public MonoStatusPanel Add(MonoPanelStyle style)
		{
			return Add(string.Empty, string.Empty, style);
		}

		/// <summary>Add new MonoStatusPanel in status bar.</summary>
		/// <param name="key">New panel's unique key.</param>
		/// <param name="text">New panel's text. If panel's style is not Text, set string.Empty. (See also <see cref="MonoPanelStyle"/>).</param>
		/// <returns>Returns a newly created MonoStatusPanel.</returns>
		public MonoStatusPanel Add(string key, string text)
		{
			return Add(key, text, MonoPanelStyle.Text);
		}

		/// <summary>Add new MonoStatusPanel in status bar.</summary>
		/// <param name="key">New panel's unique key.</param>
		/// <param name="style">New panel's style.</param>
		/// <returns>Returns a newly created MonoStatusPanel.</returns>
		/// <remarks>style - obtains or sets MonoStatusPanel style from MonoPanelStyle enum (See also <see cref="MonoPanelStyle"/>).</remarks>
		public MonoStatusPanel Add(string key, MonoPanelStyle style)
		{
			return Add(key, string.Empty, style);
		}

		/// <summary>Add new MonoStatusPanel in status bar.</summary>
		/// <param name="key">New panel's unique key.</param>
		/// <param name="text">New panel's text. If panel's style is not Text, set string.Empty. (See also <see cref="MonoPanelStyle"/>).</param>
		/// <param name="style">New panel's style.</param>
		/// <returns>Returns a newly created MonoStatusPanel.</returns>
		/// <remarks>style - obtains or sets MonoStatusPanel style from MonoPanelStyle enum (See also <see cref="MonoPanelStyle"/>).</remarks>
		public MonoStatusPanel Add(string key, string text, MonoPanelStyle style)
		{
			// This check runs before the panel is constructed, so a duplicate key throws without
			// creating a panel.
			ValidateKeyDoesNotExist(key);
			MonoStatusPanel newPanel = new MonoStatusPanel(key, text, style, this);
			AddHelper(newPanel, true);
			return newPanel;
		}

		/// <summary>Add new status panel at the end of the collection.</summary>
		/// <param name="value">A panel that is to be added to the collection.</param>
		/// <returns>The position in the collection of the appended panel.</returns>
		/// <remarks>See also<see cref="AddHelper"/>.</remarks>
		/// <exception cref="ArgumentException">If values is not of type MonoStatusPanel. Throws also by inherit, see <see cref="AddHelper"/> for details description.</exception>
		public int Add(object value)
		{
			// A non-panel value becomes null here, so AddHelper throws ArgumentNullException for
			// it.
			return AddHelper(value as MonoStatusPanel, true);
		}

		/// <summary>Check collection contains status panel and inserts the panel at the end if not yet present.</summary>
		/// <param name="panel">A status panel.</param>
		/// <param name="notify">Notify status bar for status panel property changed.</param>
		/// <returns>The position in the collection of a panel.</returns>
		/// <exception cref="NotSupportedException">If status panel is attached to another status bar. Throws also by inherit, see <see cref="AddHelper"/> for details description.</exception>
		/// <exception cref="InvalidOperationException">A key of the panel already exists in collection. Throws also by inherit, see <see cref="AddHelper"/> for details description.</exception>
		protected int AddHelper(MonoStatusPanel panel, bool notify)
		{
			// Appending means inserting at Count. The index returned is that position unless the
			// panel was already present.
			int newIndex = Count;
			return AddHelper(panel, notify, newIndex);
		}

		/// <summary>Check collection contains status panel and inserts the panel at the specified index if not yet present.</summary>
		/// <param name="panel">A status panel.</param>
		/// <param name="notify">Notify status bar for status panel property changed.</param>
		/// <param name="newIndex">The position at which the panel is inserted.</param>
		/// <returns>The position in the collection of a panel.</returns>
		/// <exception cref="ArgumentNullException">If panel is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">If newIndex is outside of the collection.</exception>
		/// <exception cref="NotSupportedException">If status panel is attached to another status bar.</exception>
		protected int AddHelper(MonoStatusPanel panel, bool notify, int newIndex)
		{
			if (panel is null) throw new ArgumentNullException(nameof(panel));
			if (newIndex < 0 || newIndex > Count) throw new ArgumentOutOfRangeException();
			// Adding a panel that is already in the list is a no-op that returns its current
			// index, so repeated adds never create duplicates.
			if (Contains(panel)) return IndexOf((IKeyedSubObject)panel);
			// While the bar is initializing, a keyed panel whose key already belongs to an
			// inherited panel is not added. The inherited panel's index is returned instead of
			// throwing on the duplicate key.
			if (!string.IsNullOrEmpty(panel.Key) && owningControl != null && owningControl.Initializing)
			{
				int existingIndex = IndexOf(panel.Key);
				if (existingIndex >= 0 && (this[existingIndex] as MonoStatusPanel).Inherited) return existingIndex;
			}
			// A panel may belong to only one status bar. A panel with no bar, or with this bar,
			// may pass.
			if (panel.MonoStatusBar != null && !ReferenceEquals(panel.MonoStatusBar, owningControl))
				throw new NotSupportedException("LE_V2_Exception_19");
			// The key is checked again here because Add(object), Insert and AddRange arrive
			// without the check done in Add(key, text, style).
			ValidateKeyDoesNotExist(panel.Key);
			InternalInsert(newIndex, panel);
			// The handler is subscribed only after a successful insert. If the key check throws,
			// the panel is left unwired and outside the list.
			panel.SubObjectPropChanged += SubObjectPropChangeHandler;
			panel.InitControl(owningControl);
			// AddRange passes false and raises a single notification after the whole batch.
			if (notify)
				NotifyPropChange(MonoStatusBarPropertyIds.Panel);
			return newIndex;
		}

		/// <summary>Add new status panel to the collection by specified index. See also <see cref="KeyedSubObjectsCollectionBase.Insert"/>.</summary>
		/// <param name="index">An index of panel within statusBar.Panels.</param>
		/// <param name="panel">A new status panel to be added.</param>
		/// <remarks>See also <see cref="AddHelper"/>.</remarks>
		/// <exception cref="ArgumentException">If values is not of type MonoStatusPanel. Throws also by inherit, see <see cref="AddHelper"/> for details description.</exception>
		public void Insert(int index, MonoStatusPanel panel)
		{
			AddHelper(panel, true, index);
		}

		/// <summary>Clears whole panels collection. See also <see cref="KeyedSubObjectsCollectionBase.Clear"/>.</summary>
		/// <remarks>Unparents the custom control of each panel. If panel does not have CustomControl property set, its behaves as safe clear. See also <see cref="KeyedSubObjectsCollectionBase.Clear"/>.</remarks>
		public void Clear()
		{
			// Every panel is unwired and its custom control unparented before the list is emptied.
			// After InternalClear they could no longer be reached.
			foreach (MonoStatusPanel panel in this)
			{
				panel.SubObjectPropChanged -= SubObjectPropChangeHandler;
				panel.UnparentCustomControl();
			}
			InternalClear();
			NotifyPropChange(MonoStatusBarPropertyIds.Panel);
		}

		/// <summary>A helper method for the IList. Check object is type of MonoStatusPanel and if so, call <see cref="Remove(MonoStatusPanel)"/>.</summary>
		/// <param name="obj">An object to be removed from panel collection, bust be a MonoStatusPanel type.</param>
		public void Remove(object obj)
		{
			Remove(obj as MonoStatusPanel);
		}

		/// <summary>Remove specified status panel from panel collection. See also <see cref="KeyedSubObjectsCollectionBase.Remove"/> for remove subObject process.</summary>
		/// <param name="panel">An object to be removed from panel collection.</param>
		/// <exception cref="ArgumentException">If value is not of type MonoStatusPanel.</exception>
		public void Remove(MonoStatusPanel panel)
		{
			// Null is not in the list, so this returns first and the null check below is never
			// reached for null. Panels from other collections are ignored silently.
			if (!Contains(panel)) return;
			if (panel is null) throw new ArgumentException("LE_V2_Exception_20");
			panel.SubObjectPropChanged -= SubObjectPropChangeHandler;
			panel.UnparentCustomControl();
			InternalRemove(panel);
			NotifyPropChange(MonoStatusBarPropertyIds.Panel);
		}

		/// <summary>Remove specified status panel from panel collection. See also <see cref="KeyedSubObjectsCollectionBase.Remove"/> for remove subObject process.</summary>
		/// <param name="index">A index of the panel to be removed from panel collection.</param>
		/// <exception cref="ArgumentException">If value is not of type MonoStatusPanel.</exception>
		public new void RemoveAt(int index)
		{
			// The indexer yields null for a non-panel item, and that is reported as out of range.
			// Like Remove, this path unparents the custom control.
			object obj = this[index];
			if (obj is null) throw new ArgumentOutOfRangeException();
			(obj as MonoStatusPanel).SubObjectPropChanged -= SubObjectPropChangeHandler;
			(obj as MonoStatusPanel).UnparentCustomControl();
			InternalRemoveAt(index);
			NotifyPropChange(MonoStatusBarPropertyIds.Panel);

		}

		void IList.Insert(int index, object obj)
		{
			AddHelper(obj as MonoStatusPanel, true, index);
		}

		/// <summary>
		/// Membership is tested by the disposable base collection's reference test, not by key.
		/// </summary>
		bool IList.Contains(object value)
		{
			return ((DisposableObjectCollectionBase)this).Contains(value);
		}

		/// <summary>Adds an array of MonoStatusPanel objects to the end of the control collection.</summary>
		/// <param name="panels">An array of MonoStatusPanel objects to add to the collection.</param>
		public void AddRange(MonoStatusPanel[] panels)
		{
			if (panels is null) throw new ArgumentNullException();
			// Null and disposed panels are skipped rather than rejected. Panels already present
			// are left where they are.
			foreach (MonoStatusPanel panel in panels.Where(panel => panel is not null && !panel.Disposed))
					AddHelper(panel, false);
			NotifyPropChange(MonoStatusBarPropertyIds.Panel);
		}

		/// <summary>
		/// Returns a typed enumerator so that foreach yields MonoStatusPanel without a cast.
		/// </summary>
		public PanelsEnumerator GetEnumerator()
		{
			return new PanelsEnumerator(this);
		}

		#endregion
	}
}
