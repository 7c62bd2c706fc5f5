using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Linq;

using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Mdi
{
  /// <summary>
  /// A collection containing a list of <see cref="MonoMdiTab"/> objects.
  /// </summary>
  public abstract class MonoMdiTabsBaseCollection : KeyedSubObjectsCollectionBase
  {
    #region Members

    private int initialCapacity = 4;

    #endregion Members

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="MonoMdiTabsBaseCollection"/> class.
    /// </summary>
    protected MonoMdiTabsBaseCollection()
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="MonoMdiTabsBaseCollection"/> class.
    /// </summary>
    /// <param name="initialCapacity">The initial capacity.</param>
    protected MonoMdiTabsBaseCollection(int initialCapacity)
    {
      this.initialCapacity = initialCapacity;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="MonoMdiTabsBaseCollection"/> class.
    /// </summary>
    /// <param name="tabs">The mdi tabs.</param>
    protected MonoMdiTabsBaseCollection(MonoMdiTab[] tabs) : this()
    {
      if (tabs == null)
        throw new ArgumentNullException();

      // Checked before any insertion, so a null element rejects the whole array and adds none of
      // it.
      if (tabs.Any(tab => tab == null))
      {
        throw new ArgumentException();
      }

      this.AddRange(tabs);
    }

    #endregion Constructor

    #region Properties

    #region Internal

    internal IList InternalTabList
    {
      get { return this.List; }
    }

    #endregion Internal

    #region Public

    /// <summary>
    /// Gets the <see cref="MonoMdiTab"/> at the specified index.
    /// </summary>
    ///<param name="index">The index.</param>
    public MonoMdiTab this[int index]
    {
      get { return this.GetItem(index) as MonoMdiTab; }
    }


    /// <summary>
    /// Gets the <see cref="MonoMdiTab"/> with the specified key.
    /// </summary>
    public MonoMdiTab this[string key]
    {
      get { return this.GetItem(key) as MonoMdiTab; }
    }


    /// <summary>
    /// Gets a value indicating whether duplicate keys are allowed within the collection.
    /// </summary>
    public override bool AllowDuplicateKeys
    {
      // Keys act as labels, not identities; two tabs may share one, so the string indexer cannot
      // pick out a single tab.
      get { return true; }
    }


    /// <summary>
    /// Gets a value indicating whether this instance is read only.
    /// </summary>
    public override bool IsReadOnly
    {
      // Reports read-only to outside callers. Changes go only through the internal Add, Insert,
      // Remove and Reposition methods.
      get { return true; }
    }


    /// <summary>
    /// Gets the initial capacity of the collection.
    /// </summary>
    protected override int InitialCapacity { get { return this.initialCapacity; } }
    #endregion Public

    #endregion Properties

    #region Methods

    #region Public

    /// <summary>
    /// Determines whether the collection contains the specified tab.
    /// </summary>
    /// <param name="tab">The tab to locate.</param>
    /// <returns>True if the tab is contained within the collection.</returns>
    public bool Contains(MonoMdiTab tab)
    {
      return base.Contains(tab);
    }


    /// <summary>
    /// Returns a type safe enumerator for the collection.
    /// </summary>
    public MdiTabEnumerator GetEnumerator()
    {
      return new MdiTabEnumerator(this);
    }

    #endregion Public

    #region Protected

    /// <summary>
    /// Creates an array large enough to hold the tabs of the collection.
    /// </summary>
    protected override object[] CreateArray()
    {
      return new MonoMdiTab[this.Count];
    }


    /// <summary>
    /// Called when a property of a contained tab has changed.
    /// </summary>
    /// <param name="propChange">The prop change info.</param>
    protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
    {
      if (propChange.Source is MonoMdiTab)
      {
        this.NotifyPropChange(MonoTabbedMdiPropertyIds.MdiTab, propChange);
      }

      base.OnSubObjectPropChanged(propChange);
    }


    /// <summary>
    /// Populates the serialization info with the data of the collection.
    /// </summary>
    protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
    }


    /// <summary>
    /// Called after the collection has been deserialized.
    /// </summary>
    protected virtual void OnDeserialization(object sender)
    {
    }

    #endregion Protected

    #region Internal

    internal void Add(MonoMdiTab tab)
    {
      this.Insert(this.Count, tab);
    }


    internal void AddRange(MonoMdiTab[] tabs)
    {
      this.InsertRange(this.Count, tabs);
    }


    internal void Insert(int index, MonoMdiTab tab)
    {
      // Duplicates are caught only in debug builds. A release build would add the same tab a
      // second time and subscribe to it twice.
      Debug.Assert(!this.Contains(tab), "The specified 'MonoMdiTab' is already contained by the collection.");

      tab.SubObjectPropChanged += SubObjectPropChangeHandler;

      // Out-of-range indexes are clamped, not rejected. For example, Insert(-3) on a collection of
      // 2 inserts at 0 and Insert(9) appends at 2.
      if (index < 0)
        index = 0;
      else if (index > this.Count)
        index = this.Count;

      this.InternalInsert(index, tab);
      this.NotifyPropChange(MonoTabbedMdiPropertyIds.MdiTab);
    }


    internal void InsertRange(int index, MonoMdiTab[] tabs)
    {
      foreach (MonoMdiTab tab in tabs)
        Debug.Assert(!this.Contains(tab), "The specified 'MonoMdiTab' is already contained by the collection.");

      // The start index is clamped once. Each tab then goes in right after the previous one, so
      // the array keeps its order. For example, [a,b] inserted at 1 into [x,y] gives [x,a,b,y].
      if (index < 0)
        index = 0;
      else if (index > this.Count)
        index = this.Count;

      foreach (MonoMdiTab tab in tabs)
      {
        tab.SubObjectPropChanged += SubObjectPropChangeHandler;
        this.InternalInsert(index, tab);
        index++;
      }

      // A single change notice is raised for the whole range, not one per tab.
      this.NotifyPropChange(MonoTabbedMdiPropertyIds.MdiTab);
    }


    internal void Remove(MonoMdiTab tab)
    {
      Debug.Assert(this.Contains(tab), "The specified 'MonoMdiTab' is not contained by the collection.");

      // The handler is detached before removal so the removed tab no longer sends changes to this
      // collection.
      tab.SubObjectPropChanged -= SubObjectPropChangeHandler;
      this.InternalRemove(tab);
      this.NotifyPropChange(MonoTabbedMdiPropertyIds.MdiTab);
    }


    internal void RemoveAt(int index)
    {
      // An index out of range gives a null tab here, so the failure shows up in Remove.
      this.Remove(this[index]);
    }


    internal void Clear()
    {
      // Every tab is unsubscribed before the list is emptied; after that the tabs can no longer be
      // reached.
      foreach (MonoMdiTab tab in this)
        tab.SubObjectPropChanged -= SubObjectPropChangeHandler;

      this.InternalClear();
      this.NotifyPropChange(MonoTabbedMdiPropertyIds.MdiTab);
    }


    internal void Reposition(MonoMdiTab tab, int newIndex)
    {
      int oldIndex = this.IndexOf(tab);
      if (oldIndex == -1)
        return;

      // Bypasses the Insert and Remove wrappers, so the change-handler subscription stays as it
      // is. newIndex is not clamped and counts positions after the removal. For example, moving
      // index 0 to 2 in [a,b,c] gives [b,c,a].
      this.List.RemoveAt(oldIndex);
      this.List.Insert(newIndex, tab);
      this.NotifyPropChange(MonoTabbedMdiPropertyIds.MdiTab);
    }

    #endregion Internal



    #endregion Methods

    #region MdiTabEnumerator Class

    /// <summary>
    /// Enumerator that iterator through the collection
    /// similar to the IEnumerator interface but it is
    /// specific to MonoMdiTabs.
    /// </summary>
    public class MdiTabEnumerator : DisposableObjectEnumeratorBase
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="MdiTabEnumerator"/> class.
      /// </summary>
      /// <param name="collection">The collection.</param>
      public MdiTabEnumerator(MonoMdiTabsBaseCollection collection)
          : base(collection)
      {
       }


       /// <summary>
       /// Gets the current element in the collection.
       /// </summary>
       public MonoMdiTab Current { get { return ((IEnumerator)this).Current as MonoMdiTab; } }
    }

    #endregion MdiTabEnumerator Class
  }
  /// <summary>
  /// A collection containing a list of <see cref="MonoMdiTab"/> objects.
  /// </summary>
  public class MonoHiddenMdiTabsCollection : MonoMdiTabsBaseCollection
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="MonoHiddenMdiTabsCollection"/> class.
    /// </summary>
    public MonoHiddenMdiTabsCollection()
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="MonoHiddenMdiTabsCollection"/> class.
    /// </summary>
    /// <param name="initialCapacity">The initial capacity.</param>
    public MonoHiddenMdiTabsCollection(int initialCapacity)
      : base(initialCapacity)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="MonoHiddenMdiTabsCollection"/> class.
    /// </summary>
    /// <param name="tabs">The mdi tabs.</param>
    public MonoHiddenMdiTabsCollection(MonoMdiTab[] tabs) : base(tabs)
    {
    }
    #endregion Constructor
  }

  /// <summary>
  /// A collection containing a list of <see cref="MonoMdiTab"/> objects.
  /// </summary>
  public class MonoMdiTabsCollection : MonoMdiTabsBaseCollection
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="MonoMdiTabsCollection"/> class.
    /// </summary>
    public MonoMdiTabsCollection()
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="MonoMdiTabsCollection"/> class.
    /// </summary>
    /// <param name="initialCapacity">The initial capacity.</param>
    public MonoMdiTabsCollection(int initialCapacity)
      : base(initialCapacity)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="MonoMdiTabsCollection"/> class.
    /// </summary>
    /// <param name="tabs">The mdi tabs.</param>
    public MonoMdiTabsCollection(MonoMdiTab[] tabs) : base(tabs)
    {
    }
    #endregion Constructor
  }
}
