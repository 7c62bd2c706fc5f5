using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Shared;
using DesignerSerializationVisibility = System.ComponentModel.DesignerSerializationVisibility;

namespace Allabex.Core.MonoControls
{
	#region BindableMonoValueList
	/// <summary>
	/// An <see cref="MonoValueList"/> which can be bound to a data source.
	/// </summary>
	[Serializable]
	public class BindableMonoValueList : MonoValueList
	{
		#region MonoValueListPropertyDescriptor class

		/// <summary>
		/// Descriptor created for the synthetic "Value" column of simple-value lists. It reports
		/// itself writable, but SetValue discards the value.
		/// </summary>
		private class ValuePropertyDescriptor : ValuePropertyDescriptorBase
		{
			#region Ctor

			internal ValuePropertyDescriptor(Type type, string name) : base(type, name) {}

			#endregion Ctor

			#region IsReadOnly

			public override bool IsReadOnly { get { return false; } }

			#endregion //IsReadOnly

			#region SetValue

			public override void SetValue(object component, object value) {}

			#endregion //SetValue
		}

		#endregion //MonoValueListPropertyDescriptor class

		#region Private Variables

		MonoControl bindingContextControl;
		private MonoBindingContext bindingContextExternal;
		private MonoBindingContext bindingContextFromControl;
		private bool boundItemsAreDirty;

		private MonoCurrencyManager currencyManager;

		private string dataMember;
		private object dataSource;
		private string displayMember;
		private bool isInBindMethod;
		private PropertyDescriptorCollection propertyDescriptors;
		private string valueMember;

		private bool isInOnDataSourceDisposed;

		private InitializeDataItemHandler initializeDataItem;

		#endregion //Private Variables

		#region InitializeDataItemHandler Event

		/// <summary>
		/// Raised when the item's data was initialzed.
		/// </summary>
		public event InitializeDataItemHandler InitializeDataItem
		{
			[MethodImpl(MethodImplOptions.Synchronized)]

			add
			{
				this.initializeDataItem = (InitializeDataItemHandler)MulticastDelegate.Combine(this.initializeDataItem, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]

			remove
			{
				this.initializeDataItem = (InitializeDataItemHandler)MulticastDelegate.Remove(this.initializeDataItem, value);
			}
		}

		#endregion //InitializeDataItemHandler Event

		#region Constant
		/// <summary>
		/// Constant for use with the <see cref="MonoValueList.DisplayStyle"/> and <see cref="MonoValueList.ValueMember"/> properties that indicates that the specific property should use the actual item in the list object.
		/// </summary>
		/// <remarks>
		/// <para class="body">This value is only used when the <see cref="MonoValueList"/> is bound via the <see cref="DataSource"/> or <see cref="SetDataBinding(object,string)"/> methods and the data source either is not a <see cref="System.Data.DataView"/> or is one that has only one column. Typically when a non-DataView is used (such as a list of some arbitrary type of object w/o any public properties) or when a DataView is used that contains only one column, this
		/// zero length string will be used as the <see cref="DisplayMember"/> and/or <see cref="ValueMember"/> in the event that one was not specified in the associated properties. For example, if only <see cref="ValueMember"/> is set when using a multi-column DataView then the first column's display text will be used for the display of the items in the list.</para>
		/// <para class="body">If the <see cref="DataSource"/> specifies more than one column then no behavior changes from that which would have occured previously if the value was not one of these 2 constants. For example if the <b>DataSource</b> is a DataView with multiple columns and the <b>ValueMember</b> is not specified then the ValueMember would remain unchanged (null or empty). Ditto for the DisplayMember. Note: this also includes when the DataSource is a DataView with multiple columns and the specified <b>ValueMember</b> is this constant string - an exception occurs.</para>
		/// </remarks>
		// We should now be able to just treat the constant string that we output as just another member name.
		//
		public const string USE_LISTOBJECT_AS_VALUEMEMBER = "//";
		#endregion Constant

		#region Properties

		#region Public Properties

		#region BindingContext

		/// <summary>
		/// Gets or sets the <see cref="MonoBindingContext"/> for the editor.
		/// </summary>
		/// <remarks>
		/// <para class="body">Typically, this is the current form and is automatically initialized to the BindingContext of the control in the form's Controls collection.
		/// If the <see cref="BindingContextControl"/> property has not been set then you need to set the BindingContext with this property
		/// </para>
		/// </remarks>
		public MonoBindingContext BindingContext
		{
			get
			{
				return this.bindingContextExternal;
			}
			set
			{
				if (this.bindingContextExternal == value)
					return;

				this.bindingContextExternal = value;
				this.BoundItemsAreDirty = true;

				this.NotifyPropChange( MonoBindableValueListPropertyID.BindingContext );
			}
		}

		#endregion //BindingContext

		#region BindingContextControl

		/// <summary>
		/// Gets or sets the control to use to determine the <see cref="MonoBindingContext"/> to use when the <see cref="BindingContext"/> property is not set.
		/// </summary>
		public MonoControl BindingContextControl
		{
			get { return this.bindingContextControl; }
			set
			{
				if ( this.bindingContextControl == value )
					return;

				this.bindingContextControl = value;

				// If external BindingContext is specified then use it and don't bother
				// with the context obtained from the bindingContextControl.
				//
				if ( null == this.BindingContext )
					this.BoundItemsAreDirty = true;

				this.NotifyPropChange( MonoBindableValueListPropertyID.BindingContextControl );
			}
		}

		#endregion //BindingContextControl

		#region DataMember

		/// <summary>
		/// Gets or sets a specific table/list within the data source for which to bind this <b>ValueList</b>
		/// </summary>
		/// <remarks>
		/// <p class="body">Typically not required unless the object to which you are binding has multiple lists within it.
		/// For example, a <see cref="System.Data.DataSet"/> has one or more <see cref="System.Data.DataTable"/>objects within it and setting this member can allow you to bind to a specific <b>DataTable</b>.</p>
		/// </remarks>
		/// <seealso cref="BindableMonoGridView.DataMember"/>
		/// <seealso cref="BindingContext"/>
		public string DataMember
		{
			get { return this.dataMember; }
			set
			{
				if (this.dataMember == value)
					return;

				this.dataMember = value;

				this.BoundItemsAreDirty = true;

				this.NotifyPropChange( MonoBindableValueListPropertyID.DataMember );
			}
		}

		#endregion //DataMember

		#region DataSource

		/// <summary>
		/// Gets or sets the DataSource that this control is bound to.
		/// </summary>
		/// <remarks>
		/// <para class="body">The list items will be automatically populated from the source given by the <b>DataSource</b>
		/// property. The least complex object you can set the <b>DataSource</b> to is an array of String. If the array
		/// is set to the <b>DataSource</b> property the <b>ValueList</b> will automatically populate from the content
		/// of the array. Further, <b>DataSource</b> can be set to <b>IList</b> object - any object inheriting the
		/// <b>IList</b> interface. Further, <b>DataSource</b> can be bound to a <b>IRefreshableList</b> object - an
		/// object that raises an event when it's been updated.</p>
		/// <p class="body">When the DataSource is an <b>IBindingList</b> the <b>ValueList</b> will attach to the
		/// <b>ListChanged</b> event of the <b>IBindingList</b> and update the displayed list when the source
		/// <b>IBindingList</b> has been changed.</p>
		/// <p class="body">To bind a <b>ValueList</b> to a data source which has multiple lists within it - such as a
		/// table within a <see cref="System.Data.DataSet"/> - use the <see cref="DataMember"/> property. If the data
		/// source does <b>not</b> have multiple lists, just ignore the <b>DataMember</b> property.</p>
		/// <p class="body"><b>Note: if the the object set to the DataSource property is a Component and it is disposed or removed from its container
		/// the DataSource and DataMember properties are automatically reset. This happens without causing a DataSourceChanged event.</b></p>
		/// <p class="body">The <see cref="DataSource"/> property, along with the <see cref="ValueMember"/> and
		///    <see cref="DisplayMember"/> properties, sets the object from which to get the data for display.
		///    Another option for populating a <b>ValueList</b> is to manually enter a series of text values
		///    via the <see cref="BindableMonoGridView.MonoValueListCollection.Add(object,string)"/> method of
		///    the <see cref="MonoValueList.ValueListItems"/> property.</p>
		/// <p class="body">When the <b>DataSource</b> is set to a <see cref="System.Data.DataView"/>
		/// the <see cref="ValueMember"/> and <see cref="DisplayMember"/> properties can be used to specify what columns
		/// in the data view are used for the listitem values and the display text for the items, respectively.
		/// When either are not explicitly specified and the number of columns in the data view is one or more
		/// the first column in the data view is used for that associated property.</p>
		/// <p class="body">When the <b>DataSource</b> is set to some other object, such as <b>DataTable</b>,
		/// the <b>ValueMember</b> and <b>DisplayMember</b> are ignored. All public properties for the type of
		/// object that the <b>DataSource</b> return are considered for use as <see cref="MonoValueListItem"/>
		/// <b>ListObjects</b></p>
		/// </remarks>
		// Custom DataSource initialization
		public object DataSource
		{
			get { return this.dataSource; }
			set
			{
				this.SetDataSource( value, true );
			}
		}

		#endregion //DataSource

		#region DisplayMember

		/// <summary>
		/// Gets or sets the member value (i.e. property or column name) which will be displayed for each <see cref="MonoValueListItem"/>.
		/// </summary>
		/// <remarks>
		/// <p class="note"><b>Note:</b> In multi-column data sources, the default <b>DisplayMember</b> is the the first column in the data source.</p>
		/// </remarks>
		public string DisplayMember
		{
			get { return this.displayMember; }
			set
			{
				if ( this.displayMember == value )
					return;

				this.displayMember = value;

				this.NotifyPropChange( MonoBindableValueListPropertyID.DisplayMember );
			}
		}

		#endregion //DisplayMember

		#region IsBound

		/// <summary>
		/// Returns true if DataSource is set and a <see cref="MonoBindingContext"/> can be resolved, either from <see cref="BindableMonoValueList.BindingContext"/> or from the <see cref="MonoControl.BindingContext"/> of the <see cref="BindableMonoValueList.BindingContextControl"/>.
		/// </summary>
		public bool IsBound
		{
			get
			{
				return
				this.DataSource != null
				&& null != this.BindingContextResolved;
			}
		}

		#endregion //IsBound

		#region ValueMember

		/// <summary>
		/// Gets or sets the name of a property or column within the data source which defines the <see cref="MonoValueListItem.DataValue"/> for the each <see cref="MonoValueListItem"/>.
		/// </summary>
		/// <remarks>
		/// <p class="note"><b>Note:</b> In multi-column data sources, the default <b>ValueMember</b> is the the first column in the data source.</p>
		/// <p class="note"><b>Note:</b> The <b>ValueMember</b> should contain a value compatible with the type of object being bound to. I.e. when binding to a column in a <b>DataView</b> it should be type compatible with the type of the selected column. When binding to a property or field in an object it should be type compatible with that property or field.</p>
		/// </remarks>
		public string ValueMember
		{
			get { return this.valueMember; }
			set
			{
				if ( this.valueMember == value )
					return;

				this.valueMember = value;

				this.NotifyPropChange( MonoBindableValueListPropertyID.ValueMember );
			}
		}

		#endregion //ValueMember

		#endregion //Public Properties

		#region Private\Internal Properties

		#region BindingContextResolved

		/// <summary>
		/// An external BindingContext always wins. Otherwise the control's context is read once and
		/// cached, until BoundItemsAreDirty clears the cache.
		/// </summary>
		private MonoBindingContext BindingContextResolved
		{
			get
			{
				if ( null != this.bindingContextExternal )
					return this.bindingContextExternal;

				// If the binding context control is non-null then we need to use that control's
				// binding context otherwise return null.
				//
				if ( null == this.bindingContextFromControl && null != this.BindingContextControl )
				{
					this.bindingContextFromControl = this.bindingContextControl.BindingContext;

					// A newly resolved context may map the same data source to a different
					// manager, so the old currency manager is dropped (and unhooked).
					this.DereferenceCurrencyManager( );
				}

				return this.bindingContextFromControl;
			}
		}

		#endregion //BindingContextResolved

		#region BoundItemsAreDirty

		/// <summary>
		/// Setting this to true tears down all cached binding state: the currency manager and its
		/// event hooks, the cached control context, and the property descriptors. The next
		/// CurrencyManager or PropertyDescriptors access then resolves everything afresh. Setting
		/// it to false only clears the flag.
		/// </summary>
		private bool BoundItemsAreDirty
		{
			get
			{
				return this.boundItemsAreDirty;
			}
			set
			{
				this.boundItemsAreDirty = value;

				if ( !this.boundItemsAreDirty )
					return;

				this.DereferenceCurrencyManager( );

				// Invalidate the cached binding context control.
				// 
				this.bindingContextFromControl = null;

				// Dirty the property descriptors list.
				// 
				this.propertyDescriptors = null;
			}
		}

		#endregion //BoundItemsAreDirty

		#region CurrencyManager

		private MonoCurrencyManager CurrencyManager
		{
			get
			{
				// While the data source is being disposed, no new currency manager is created.
				// Otherwise SetDataBinding(null, null) would ask the binding context for a manager
				// on an object that is going away.
				if ( null == this.currencyManager && ! this.isInOnDataSourceDisposed )
				{
					MonoBindingContext bc = this.BindingContextResolved;

					if ( null != bc && null != this.DataSource )
						this.currencyManager = bc[ this.DataSource, this.DataMember ] as MonoCurrencyManager;
				}

				return this.currencyManager;
			}
		}

		#endregion //CurrencyManager

		#region IsDesignTime
		
		private bool IsDesignTime
		{
			get
			{
				return null != this.BindingContextControl
					&& null != this.BindingContextControl.Site
					&& this.BindingContextControl.Site.DesignMode;
			}
		}

		#endregion //IsDesignTime

		#region PropertyDescriptors

		/// <summary>
		/// Built lazily from the currency manager, and rebuilt whenever it is empty. An unbound
		/// list therefore retries on each access instead of caching an empty result.
		/// </summary>
		private PropertyDescriptorCollection PropertyDescriptors
		{
			get
			{
				if ( null == this.propertyDescriptors )
					this.propertyDescriptors = new PropertyDescriptorCollection( new PropertyDescriptor[ ] { } );

				if ( 0 == this.propertyDescriptors.Count 
					&& null != this.CurrencyManager )
				{
                    System.ComponentModel.PropertyDescriptorCollection coll = GetItemProperties(
                        this.CurrencyManager, ItemPropertyDescriptorCreator);

					foreach ( System.ComponentModel.PropertyDescriptor pd in coll )
					{
						// Skip any IList type properties.
						if ( typeof( IList ).IsAssignableFrom( pd.PropertyType ) 
							&& ! typeof( Array ).IsAssignableFrom( pd.PropertyType ) )
							continue;
						
						this.propertyDescriptors.Add( pd );
					}
				}

				return this.propertyDescriptors;
			}
		}

		#endregion //PropertyDescriptors

		#endregion //Private\Internal Properties

		#endregion //Properties

		#region Methods

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="BindableMonoValueList"/>
		/// </summary>
		public BindableMonoValueList( ) { }

		/// <summary>
		/// Initializes a new <b>BindableMonoValueList</b> binding it to the specified data source.
		/// </summary>
		/// <param name="dataSource">The <see cref="DataSource"/> to bind this <b>BindableMonoValueList</b> to.</param>
		/// <param name="bindingContextControl">The binding context control. If any of the parameters are null then 
		///		no binding will take place when the DataSource is set. Further the <see cref="BindingContext"/> property
		///		will default to the binding context of the control based on where it will be parented.</param>
		public BindableMonoValueList( object dataSource, MonoControl bindingContextControl )
			: this( dataSource, string.Empty, string.Empty, string.Empty, bindingContextControl ) { }

		/// <summary>
		/// Initializes a new <b>BindableMonoValueList</b> binding it to the specified data source.
		/// </summary>
		/// <param name="dataSource">The <see cref="DataSource"/> to bind this <b>BindableMonoValueList</b> to.</param>
		/// <param name="dataMember">The table/list within the data source for which to bind this <b>ValueList</b></param>
		/// <param name="bindingContextControl">The binding context control. If this parameter is null then 
		///		no binding will take place when the DataSource is set. Further the <see cref="BindingContext"/> property
		///		will default to the binding context of the control based on where it will be parented.</param>		
		public BindableMonoValueList( object dataSource, string dataMember, MonoControl bindingContextControl )
			: this( dataSource, dataMember, string.Empty, string.Empty, bindingContextControl ) { }

		/// <summary>
		/// Initializes a new <b>BindableMonoValueList</b> binding it to the specified data source.
		/// </summary>
		/// <param name="dataSource">The <see cref="DataSource"/> to bind this <b>BindableMonoValueList</b> to.</param>
		/// <param name="dataMember">The table/list within the data source for which to bind this <b>ValueList</b></param>
		/// <param name="displayMember">The member value (i.e. property or column name) which will be displayed for each <see cref="MonoValueListItem"/>.</param>
		/// <param name="valueMember">The property or column name within the data source which defines the <b>Value</b> for the each <see cref="MonoValueListItem"/>.</param>
		/// <param name="bindingContextControl">The binding context control. If this parameter is null then 
		///		no binding will take place when the DataSource is set. Further the <see cref="BindingContext"/> property
		///		will default to the binding context of the control based on where it will be parented.</param>		
		public BindableMonoValueList( object dataSource, string dataMember, string displayMember, string valueMember, MonoControl bindingContextControl )
		{
			#region Args Validation

			// Every argument must be non-null. An empty string is allowed for each member name.
			BindableMonoValueList.ThrowIfNull( dataSource, "dataSource" );
			BindableMonoValueList.ThrowIfNull( dataMember, "dataMember" );
			BindableMonoValueList.ThrowIfNull( displayMember, "displayMember" );
			BindableMonoValueList.ThrowIfNull( valueMember, "valueMember" );
			BindableMonoValueList.ThrowIfNull( bindingContextControl, "bindingContextControl" );

			#endregion //Args Validation

			this.displayMember = displayMember;
			this.valueMember = valueMember;
			this.bindingContextControl = bindingContextControl;

			// SetDataBinding needs a resolvable binding context, so bindingContextControl is
			// assigned before this call. Without it the call throws InvalidOperationException.
			this.SetDataBinding( dataSource, dataMember );
		}

		/// <summary>
		/// Initializes a new <see cref="MonoValueList"/> with an id
		/// </summary>
		/// <param name="id">Integer to serve as an ID</param>
		[ EditorBrowsable( EditorBrowsableState.Never ), Browsable( false ) ]
		public BindableMonoValueList( int id )
			: base( id )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MonoValueList"/> class.
		/// </summary>
		/// <param name="appearances">The collection to which the appearance belongs.</param>
		/// <param name="key">A string used to identify the elements of the collection.</param>
		internal BindableMonoValueList(MonoAppearancesCollection appearances, string key )
		{
		}

		/// <summary>
		/// Constructor used during deserialization.
		/// </summary>
		/// <param name="info">SerializationInfo object containing the serialized data</param>
		/// <param name="context">StreamingContext structure</param>
		protected BindableMonoValueList( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
		{
		}

		#endregion //Constructors

		#region Public Methods

		#region GetItemProperties

		/// <summary>
		/// Helper method that returns the property definitions for a specified object.
		/// </summary>
		/// <param name="bm"><see cref="MonoBindingManagerBase"/> of a valuelist which points at the datasource and datamember associated with the valuelist.</param>
		/// <param name="customDescriptorCreator">Deletegate that can be specified to customize the <see cref="PropertyDescriptor"/> instance.</param>
        /// <returns>A PropertyDescriptorCollection object containing the property definitions found for the specified object.</returns>
		public static System.ComponentModel.PropertyDescriptorCollection GetItemProperties(MonoBindingManagerBase bm, ValuePropertyDescriptorCreator customDescriptorCreator)
		{
			System.ComponentModel.PropertyDescriptorCollection r = bm.GetItemProperties();

			MonoCurrencyManager cm = bm as MonoCurrencyManager;

			if (null == cm)
				return r;

			IList list = cm.List;

			Type itemType = null;
			Type type = null;
			// A BindingSource is looked through to the list it wraps, so that the generic-type
			// test below sees, for example, BindingList<string> rather than BindingSource.
			System.Windows.Forms.BindingSource bindingSource = list as System.Windows.Forms.BindingSource;

			if (null != bindingSource)
			{
				if (null != bindingSource.List)
					type = bindingSource.List.GetType();
			}
			else if (null != list)
				type = list.GetType();

			bool isBindingList = typeof(System.ComponentModel.IBindingList).IsAssignableFrom(type);

			// IBindingListView is supported by BindingList<T> and maybe other collections as well.
			//
			if ( type != null && type.IsGenericType )
			{
				Type genericTypeDef = type.GetGenericTypeDefinition( );

				// BindingList<T> implements IBindingList and would otherwise return the manager's
				// properties unchanged. For a known T it is treated like List<T>, so that a
				// BindingList<string> still gets the single "Value" column.
				if ( genericTypeDef == typeof( BindingList<> ) || genericTypeDef == typeof( List<> ) )
				{
					Type[] genericArgs = type.GetGenericArguments( );

					
					if ( genericArgs.Length == 1 && BindableMonoValueList.IsKnownType( genericArgs[0] ) )
						
					{
						// Need to make sure we set the itemType first so we don't return the r
						// from the IBindingList implementation. Set this before we check IBindingList.
						//
						itemType = genericArgs[0];
						isBindingList = false;
					}
				}
			}

			// Any other IBindingList, such as a DataView, supplies its own item properties (its
			// columns) and is returned as is.
			if (isBindingList)
				return r;

			// The item type is taken, in order, from the generic argument, then the component type
			// of the first reported property, then the array element type, and finally the runtime
			// type of the first non-null item. For an empty non-generic list, no type is found,
			// and r is returned.
			if (itemType == null && r.Count > 0)
				itemType = r[0].ComponentType;

			if (itemType == null && list is Array)
				itemType = list.GetType().GetElementType();

			if (itemType == null && null != list && list.Count > 0)
			{
				foreach ( object item in list.Cast<object>().Where( obj => obj != null ) )
                {
					itemType = item.GetType();
					break;
				}
			}

			// Only primitives, enums, string, decimal, DateTime, DayOfWeek and Color count as
			// "known". Any other type keeps its real public properties as members.
			if (! BindableMonoValueList.IsKnownType( itemType ) )
				return r;
			
			return new System.ComponentModel.PropertyDescriptorCollection(new System.ComponentModel.PropertyDescriptor[1] 
            {(System.ComponentModel.PropertyDescriptor)customDescriptorCreator(itemType, "Value")});
		}

		/// <summary>
		/// A null type is never known, so an undetermined item type falls back to the manager's
		/// properties.
		/// </summary>
		private static bool IsKnownType( Type type )
		{
			// Offer support for multiple column "value" types.
			//
			return type != null && ( type.IsPrimitive || typeof( System.DateTime ) == type || typeof( DayOfWeek ) == type || typeof( decimal ) == type || typeof( string ) == type || typeof( System.Drawing.Color ) == type || type.IsEnum );
		}

		#endregion //GetItemProperties

		#region GetItemWithListIndex

		/// <summary>
		/// Returns the <see cref="MonoValueListItem"/> from the <see cref="MonoValueList.ValueListItems"/> collection
		/// corresponding to the specified index position in the underlying data source.
		/// </summary>
		/// <param name="listIndex">index of value to retrieve</param>
		/// <returns><see cref="MonoValueListItem"/> from the <see cref="MonoValueList.ValueListItems"/> collection</returns>
		public MonoValueListItem GetItemWithListIndex( int listIndex )
		{
			this.RefreshDataItems( );

			if ( listIndex < 0 || listIndex >= this.ValueListItems.UnsortedItems.Count )
				return null;

			return this.ValueListItems.UnsortedItems[ listIndex ];
		}

		#endregion //GetItemWithListIndex

		#region GetItemIndexFromListIndex

		/// <summary>
		/// Returns the index of the item in the <see cref="MonoValueList.ValueListItems"/> collection corresponding to the specified index in the underlying data source.
		/// </summary>
		/// <param name="listIndex">Index corresponding to the <see cref="MonoValueListItem"/> whose index position to return in the <see cref="MonoValueList.ValueListItems"/> collection</param>
		/// <returns>The index of the item in the <see cref="MonoValueList.ValueListItems"/> collection corresponding to the specified index in the underlying data source.</returns>
		/// <remarks>
		/// <p class="body">This method should be used if you want to set the value of the <see cref="MonoValueList.SelectedIndex"/> to a particular data source item. 
		/// This method accepts the underlying data index (for example if you're binding to data view) and then returns the corresponding index in the
		/// <see cref="MonoValueList.ValueListItems"/> collection.
		/// </p>
		/// </remarks>
		/// <seealso cref="GetItemWithListIndex"/>
		/// <seealso cref="MonoValueListItem.ListIndex"/>
		public int GetItemIndexFromListIndex( int listIndex )
		{
			// Items are refreshed first, so listIndex is compared against the current data. The
			// returned index differs from listIndex only when sorting has reordered
			// ValueListItems.
			this.RefreshDataItems( );

			MonoValueListItem item = this.GetItemWithListIndex( listIndex );

			if (item == null)
				return -1;

			if (this.ValueListItems[listIndex] != item)
				return this.ValueListItems.IndexOf(item);

			return listIndex;
		}

		#endregion //GetItemIndexFromListIndex

		#region RefreshDataItem
		
		/// <summary>
		/// Refreshes the items in <see cref="MonoValueList.ValueListItems"/> so that they correspond to what is in the data source.
		/// </summary>
		/// <remarks>
		/// <p class="body">This method will refresh the items in <see cref="MonoValueList.ValueListItems"/> so that they accurately depict those items within the data source. If the <see cref="DataSource"/> does not support events notifying that it has been updated this method can be used to synchronize the <b>ValueList</b> and the <b>DataSource</b>.</p>
		/// </remarks>
		public void RefreshDataItems( )
		{
			// Throw an exception if the context could not be determined.
			// 
			if ( null == this.BindingContextResolved )
				throw new InvalidOperationException( "LE_BindableValueList_SetDataBinding_NoBindingContext" );

			if (!this.IsBound)
				throw new InvalidOperationException( "LE_BindableValueList_RefreshDataItems_NotBound" );

			// Marking the items dirty discards the cached currency manager and descriptors, so a
			// refresh also picks up a source that has changed its shape.
			this.BoundItemsAreDirty = true;
			this.Bind( );
		}

		#endregion //RefreshDataItem

		#region SetDataBinding

		/// <summary>
		/// Assigns a data source and data member to the value list.
		/// </summary>
		/// <param name="localdataSource">Data source containing items and other information corresponding to the values to display in the value list.</param>
		/// <param name="localdataMember">Specifies the string corresponding to the data member in the data source.</param>
		public void SetDataBinding( object localdataSource, string localdataMember )
		{
			// Throw an exception if the context could not be determined.
			// 
			if ( null == this.BindingContextResolved )
				throw new InvalidOperationException( "LE_BindableValueList_SetDataBinding_NoBindingContext" );

			// DataMember is set before DataSource, and both setters only mark the items dirty.
			// Bind below then runs once, with the final pair.
			this.DataMember = localdataMember;
			this.DataSource = localdataSource;

			this.Bind( );
		}

		/// <summary>
		/// Binds the BindableMonoValueList to the specified data source and data member. 
		/// </summary>
		/// <param name="localdataSource">The data source to bind to.</param>
		/// <param name="localdataMember">Property or a list in the data source to bind to.</param>
		/// <param name="bindingContext">
		/// The binding context to use.
		/// </param>
		public void SetDataBinding( object localdataSource, string localdataMember, MonoBindingContext bindingContext )
		{
			// Assigning the context first makes SetDataBinding resolve against it, because an
			// external context takes precedence over any BindingContextControl.
			this.BindingContext = bindingContext;
			this.SetDataBinding( localdataSource, localdataMember );
		}

		/// <summary>
		/// Binds the BindableMonoValueList to the specified data source and data member. 
		/// </summary>
		/// <param name="localdataSource">The data source to bind to.</param>
		/// <param name="localdataMember">Property or a list in the data source to bind to.</param>
		/// <param name="localbindingContextControl">
		/// Control to use to get the binding context from.
		/// </param>
		public void SetDataBinding( object localdataSource, string localdataMember, MonoControl localbindingContextControl )
		{
			this.BindingContextControl = localbindingContextControl;

			this.SetDataBinding( localdataSource, localdataMember );
		}

		#endregion //SetDataBinding

		#region Clone

		/// <summary>
		/// Returns a copy of this value list.
		/// </summary>
		/// <returns>A copy of this value list.</returns>
		public MonoValueList Clone()
		{
			// DataMember is not copied, and the DataSource setter does not bind, so the copy is
			// filled only on its next Bind.
			BindableMonoValueList newValueList = new BindableMonoValueList();

			newValueList.InitializeFrom( this );
			newValueList.DataSource = this.DataSource;
			newValueList.BindingContextControl = this.BindingContextControl;
			newValueList.BindingContext = this.BindingContext;
			newValueList.ValueMember = this.ValueMember;
			newValueList.DisplayMember = this.DisplayMember;
			return newValueList;
		}

		#endregion //Clone

		#region GetBoundDataValue
		
		/// <summary>
		/// Returns the item's <see cref="MonoValueListItem.Value"/> as defined by the current <see cref="MonoValueList.ValueMember"/> setting.
		/// </summary>
		/// <param name="item">The item for which the value is being returned.</param>
		/// <returns>The data value as defined by the <see cref="MonoValueList.ValueMember"/>.</returns>
		internal object GetBoundDataValue( MonoValueListItem item )
		{
			return this.GetBoundValueHelper( item, this.ValueMember );
		}

		#endregion //GetBoundDataValue

		#region GetBoundDisplayText

		/// <summary>
		/// Returns the item's <see cref="MonoValueListItem.DisplayText"/> as defined by the current <see cref="MonoValueList.DisplayMember"/> setting.
		/// </summary>
		/// <param name="item">The item for which the value is being returned.</param>
		/// <returns>The data value as defined by the <see cref="MonoValueList.DisplayMember"/>.</returns>
		internal string GetBoundDisplayText( MonoValueListItem item )
		{
			// We'll always return an empty string here since we're just using this for
			// styling purposes which in that sense is anyway really not useful.
			//
			return string.Empty;
		}

		#endregion //GetBoundDisplayText

		#endregion //Public Methods

		#region Protected/Private Methods

		#region Finalize

		// Forcefully unbind from the data source when the item is disposed.
		// 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void OnDispose()
		{
            base.OnDispose();            
			// Only a component source is detached here, without raising a property change. The
			// currency manager events are then unhooked in every case.
			if ( this.DataSource is IComponent )
				this.SetDataSource( null, false );

			this.HookDataSourceEvents( false );
		}

		#endregion //Finalize

        #region OnInitializeDataItem

        /// <summary>
        /// Raises the <see cref="BindableMonoValueList.InitializeDataItem"/> event.
        /// </summary>
        /// <param name="e">An <see cref="InitializeDataItemEventArgs"/> that contains the event data.</param>
        protected virtual void OnInitializeDataItem(InitializeDataItemEventArgs e)
        {
            if (this.initializeDataItem != null)
                this.initializeDataItem(this, e);
        }

        #endregion //OnInitializeDataItem

		#region VerifyItems

		/// <summary>
		/// If the items associated with the valuelist are dirty then calls the internal 'Bind'
		/// method to bind to them.
		/// </summary>
		protected void VerifyItems( )
		{
			if ( this.BoundItemsAreDirty )
				this.Bind( );
		}

		#endregion //VerifyItems

		#region ISerializable interface implementation

		/// <summary>
		/// This member is an implementation of the ISerialiable Interface.
		/// This method supplies the <see cref="BindableMonoValueList"/> object data
		/// needed to serialize the <b>BindableMonoValueList</b> object.
		/// </summary>
		/// <param name="info">SerializationInfo object containing the data for the <b>BindableMonoValueList</b> object</param>
		/// <param name="context">StreamingContext <see cref="StreamingContext"/> structure</param>
		[SecurityPermission( SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter )]
		protected void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
		}

		#endregion ISerializable interface implementation

		#region SetDataBinding Implementation

		/// <summary>
		/// Rebuilds ValueListItems from the currency manager's list. Existing items are reused when
		/// their list object (or the DataRow behind a DataRowView) is still in the source, so
		/// references held by callers stay valid. Only items created in this pass get the
		/// InitializeDataItem event. The finally block always clears the dirty flag, even when the
		/// method returns early because no currency manager could be resolved.
		/// </summary>
		private void Bind( )
		{
			// Guard against recursive calls of Bind.
			// 
			if ( this.isInBindMethod || this.Disposed )
				return;

            // At design time the designer's binding context is not used for populating items, so
            // the list is left as it is.
            if (this.IsDesignTime)
                return;
            
			try
			{
				this.isInBindMethod = true;

				// Events are detached before the list is walked, so that changes made during the
				// rebuild do not re-enter through OnBindingListChanged. They are attached again
				// only after a successful rebuild.
				this.HookDataSourceEvents( false );

				if ( null != this.DataSource )
				{                   
					MonoCurrencyManager cm = this.CurrencyManager;
					if (null == cm)
					{
						return;
					}

					List<MonoValueListItem> itemsUnsorted = this.ValueListItems.UnsortedItems;
					List<MonoValueListItem> itemsCreated = new List<MonoValueListItem>( );

					// Save the selected item.
					// 
					MonoValueListItem selectedItem = this.SelectedItem as MonoValueListItem;

					IList list = cm.List;
					if ( null != list )
					{
						// Save the current items in a table keyed by their list objects so that
						// they can be reused when rebinding.
						// 
						Dictionary<object, MonoValueListItem> prevItemsTable = new Dictionary<object, MonoValueListItem>(list.Count);

						foreach ( MonoValueListItem item in this.ValueListItems )						
						{
							object itemListObject = item.ListObject;

							// CurrencyManager returns DataRowView objects for the list items if the data source
							// is a DataTable, so use the underlying Row.
							// 
							if ( itemListObject is System.Data.DataRowView )
								itemListObject = ((System.Data.DataRowView)itemListObject).Row;

							// Null, DBNull and repeated list objects are not keyed. When a source
							// holds the same object twice, only the first existing item can be
							// reused, and the second occurrence gets a new item.
							if ( null != itemListObject && itemListObject != System.DBNull.Value && !prevItemsTable.ContainsKey( itemListObject ) )
								prevItemsTable.Add( itemListObject, item );
						}

						// Clear out the unsorted list.
						// 
						itemsUnsorted.Clear( );

						foreach ( object obj in list )
						{
							// The lookup uses the DataRow, but SetListObject below still receives
							// the original DataRowView. ListObject therefore keeps the shape the
							// currency manager produced.
							object objectForDataValue = ! ( obj is System.Data.DataRowView ) ? obj : ( ( System.Data.DataRowView ) obj ).Row;

							MonoValueListItem valueListItemOrig = null;
							if ( null != objectForDataValue )
								prevItemsTable.TryGetValue( objectForDataValue, out valueListItemOrig );

							if ( null == valueListItemOrig )
							{
								valueListItemOrig = new MonoValueListItem( this );
								itemsCreated.Add( valueListItemOrig );
							}

							valueListItemOrig.SetListObject( obj );
							
							itemsUnsorted.Add( valueListItemOrig );

							// Each reused item is taken out of ValueListItems. Whatever remains
							// after the loop is exactly the set of items whose list object has
							// left the source, and those are disposed next.
							this.ValueListItems.RemoveInternal( valueListItemOrig );
						}

						// Dispose any valueListItems that were not reused.
						// 
						foreach ( MonoValueListItem valueListItem in this.ValueListItems.Cast<MonoValueListItem>()
                            .Where( valueListItem2 => null != valueListItem2 && !valueListItem2.Disposed))
						{
							valueListItem.Dispose( );
						}
					}

					// ClearInternal/AddRangeInternal refill from the unsorted list, so
					// ValueListItems ends up with one entry per source row, in source order,
					// before SortItems applies the sort style.
					this.ValueListItems.ClearInternal( );

					this.ValueListItems.AddRangeInternal( itemsUnsorted );

					this.ValueListItems.SortItems( );

					// Set the SelectedIndex back. Since the items have be re-generated above, 
					// the old index won't be valid for this.SelectedIndex.
					// 
					if ( null != selectedItem )
						this.SelectedIndex = this.ValueListItems.IndexOf( selectedItem );

					this.ReSyncContents( );

					// Now Fire the event that all the newly created items are added.
					foreach ( MonoValueListItem valueItem in itemsCreated )
					{
						// Call InitializeDataItem event after all the value items are inserted into the 
						// unsorted list.
						// 
						this.OnInitializeDataItem( new InitializeDataItemEventArgs( valueItem ) );
					}

					// Hooking happens only here, after the rebuild, and on the manager cached by
					// CurrencyManager. It is always preceded by an unhook, so the handlers are
					// never attached twice.
					this.HookDataSourceEvents( true );

					this.OnListChanged( new ValueListChangedEventArgs( MonoValueListChangeType.DataBound, null ) );
				}
				else
				{
					// With no DataSource the items are cleared through the public Clear rather
					// than the internal methods used for rebuilding.
					this.ValueListItems.Clear();
				}
			}
			finally
			{
				this.isInBindMethod = false;

				this.BoundItemsAreDirty = false;
			}
		}

		#endregion //SetDataBinding Implementation

		/// <summary>
		/// A non-negative index means a single row's values changed. Only -1, which the currency
		/// manager uses for a whole-list change, forces a rebind.
		/// </summary>
		private void currencyManager_ItemChanged(object sender, MonoItemChangedEventArgs e)
		{
			// When the item's value has changed, don't bother resyncing all the items.
			// 
			if ( -1 != e.Index )
				return;

			this.BoundItemsAreDirty = true;

			this.FireListChanged( new ValueListChangedEventArgs( MonoValueListChangeType.ListCleared, null ) );
		}

		private object GetBoundValueHelper( MonoValueListItem item, string propertyName )
		{
			// If the there is no associated value list item then return null.
			if (item == null)
				return null;

			// Pending rebinds are applied first, so the item may have been disposed by Bind by the
			// time the checks below run.
			this.VerifyItems();

			if (item.Disposed || item.MonoValueList == null)
				return null;

			// The sentinel "//" returns the list object itself. It is checked before the
			// descriptor lookup, because no property carries that name.
			if (propertyName == USE_LISTOBJECT_AS_VALUEMEMBER)
			{
				return item.ListObject;
			}

			// A null member is looked up as the empty name. When no descriptor matches (including
			// an empty or unknown member), the first descriptor is used. Example: with columns Id
			// and Name and ValueMember unset, the value is the Id column.
			if ( null == propertyName )
				propertyName = string.Empty;

			System.ComponentModel.PropertyDescriptor propertyDescriptor = this.PropertyDescriptors.Find( propertyName, true );

			if ( null == propertyDescriptor && this.PropertyDescriptors.Count > 0 )
				propertyDescriptor = this.PropertyDescriptors[0];

			if ( null == propertyDescriptor || null == item.ListObject )
				return null;

			return propertyDescriptor.GetValue(item.ListObject);
        }

		private void HookDataSourceEvents( bool attach )
		{
			MonoCurrencyManager cm = this.CurrencyManager;
			if (null == cm)
				return;
			// The field is used directly here because the CurrencyManager getter above has just
			// ensured it is set.
			if ( attach )
				currencyManager.ItemChanged += new ItemChangedEventHandler( this.currencyManager_ItemChanged );
			else
				currencyManager.ItemChanged -= new ItemChangedEventHandler( this.currencyManager_ItemChanged );

			System.ComponentModel.IBindingList bindingList = cm.List as System.ComponentModel.IBindingList;
			if ( null == bindingList )
				return;

			if ( attach )
				bindingList.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.OnBindingListChanged);
			else
				bindingList.ListChanged -= new System.ComponentModel.ListChangedEventHandler(this.OnBindingListChanged);
		}

		private System.ComponentModel.PropertyDescriptor ItemPropertyDescriptorCreator(Type type, string name)
		{
			return new ValuePropertyDescriptor(type, name);
		}

		private void OnBindingListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			switch ( e.ListChangedType )
			{
				case System.ComponentModel.ListChangedType.Reset:
				{
					this.BoundItemsAreDirty = true;
					this.FireListChanged( new ValueListChangedEventArgs( MonoValueListChangeType.ListCleared, null ) );
					break;
				}

				case System.ComponentModel.ListChangedType.ItemAdded:
				{
					this.BoundItemsAreDirty = true;
					// e.NewIndex is a position in the source, so the item is taken after a rebind
					// from the unsorted items, where the added row has its item.
					this.FireListChanged( new ValueListChangedEventArgs( MonoValueListChangeType.ItemAdded, this.GetItemWithListIndex( e.NewIndex ) ) );
					break;
				}

				case System.ComponentModel.ListChangedType.ItemDeleted:
				{
					this.BoundItemsAreDirty = true;
					this.FireListChanged( new ValueListChangedEventArgs( MonoValueListChangeType.ItemRemoved, null ) );
					break;
				}

				case System.ComponentModel.ListChangedType.ItemMoved:
				{
					this.BoundItemsAreDirty = true;
					this.FireListChanged( new ValueListChangedEventArgs( MonoValueListChangeType.ItemChanged, this.ValueListItems[e.NewIndex] ) );
					break;
				}

				case System.ComponentModel.ListChangedType.ItemChanged:
					// Without sorting, an in-place change keeps positions valid, so the existing
					// items are kept and only the event is raised. With sorting, the order may
					// change, so the list is marked for rebinding.
					if ( MonoValueListSortStyle.None != this.SortStyle )
						this.BoundItemsAreDirty = true;

					this.FireListChanged( new ValueListChangedEventArgs( MonoValueListChangeType.ItemChanged, this.ValueListItems[e.NewIndex] ) );
					break;

				case System.ComponentModel.ListChangedType.PropertyDescriptorAdded:
				case System.ComponentModel.ListChangedType.PropertyDescriptorDeleted:
				case System.ComponentModel.ListChangedType.PropertyDescriptorChanged:
				{
					this.BoundItemsAreDirty = true;
					break;
				}
			}
		}

		/// <summary>
		/// The flag is saved and restored rather than simply reset, so a nested dispose
		/// notification does not clear it early. While it is set, CurrencyManager will not build a
		/// new manager.
		/// </summary>
		private void OnDataSourceDisposed( object sender, EventArgs e )
		{
			bool oldValue = this.isInOnDataSourceDisposed;
			this.isInOnDataSourceDisposed = true;
			try { this.SetDataBinding( null, null ); }
			finally { this.isInOnDataSourceDisposed = oldValue; }
		}

		private void SetDataSource( object value, bool notify )
		{
			// A reference-equal value is ignored, so re-assigning the same source does not force a
			// rebind. RefreshDataItems is the way to force one.
			if (this.dataSource == value)
				return;


			// The Disposed handler moves from the old source to the new one, so only the current
			// source can reset this list when it is disposed.
			if (dataSource != null)
				if (dataSource is IComponent)
					((IComponent)dataSource).Disposed -= new EventHandler(this.OnDataSourceDisposed);
			// Items are cleared at once only when the new source is null or not an IList. When
			// switching between lists, the old items stay until Bind, so they can be matched and
			// reused by list object.
			if (dataSource != null)
				if (value == null || !(value is System.Collections.IList))
			        {
				        this.ValueListItems.ClearInternal();
				        this.ValueListItems.UnsortedItems.Clear();
				        this.ReSyncContents();

				        this.SelectedIndex = -1;
			        }

			this.dataSource = value;

			this.BoundItemsAreDirty = true;

			if (dataSource != null)
				if (dataSource is IComponent)
					((IComponent)dataSource).Disposed += new EventHandler(this.OnDataSourceDisposed);

			// notify is false when the reset comes from disposal, so no DataSource property change
			// is raised in that case.
			if ( false == notify )
				return;
			
			this.NotifyPropChange( MonoBindableValueListPropertyID.DataSource );
		}

		private static void ThrowIfNull( object argument, string argName )
		{
			if ( null == argument )
				throw new ArgumentNullException( argName );
		}

		/// <summary>
		/// Events are unhooked before the reference is dropped. Otherwise the old manager would
		/// keep calling into this list.
		/// </summary>
		private void DereferenceCurrencyManager( )
		{
			if ( null == this.currencyManager )
				return;

			this.HookDataSourceEvents( false );
			this.currencyManager = null;
		}

        #region ShouldSerialize/Reset

        /// <summary>
        /// Used for persisting the DataMember property to code using Microsoft serialization mechanism. 
        /// Note: this only serializes the DataMember property if it doesn't contain any empty string.
        /// </summary>
        /// <returns>True if the properties should be serialized into code, false otherwise.</returns>
        protected bool ShouldSerializeDataMember( )
        {
            // Null and empty are both treated as the default, so neither is written to designer
            // code.
            return null != this.dataMember && this.dataMember.Length > 0;
        }
        public void ResetDataMember( )
        {
            this.DataMember = null;
        }

        /// <summary>
        /// Used for persisting the DisplayMember property to code using Microsoft serialization mechanism. 
        /// Note: this only serializes the DisplayMember property if it doesn't contain any empty string.
        /// </summary>
        /// <returns>True if the properties should be serialized into code, false otherwise.</returns>
        protected bool ShouldSerializeDisplayMember( )
        {
            return null != this.displayMember && this.displayMember.Length > 0;
        }
        public void ResetDisplayMember( )
        {
            this.DisplayMember = null;
        }

        /// <summary>
        /// Used for persisting the ValueMember property to code using Microsoft serialization mechanism. 
        /// Note: this only serializes the ValueMember property if it doesn't contain any empty string.
        /// </summary>
        /// <returns>True if the properties should be serialized into code, false otherwise.</returns>
        protected bool ShouldSerializeValueMember( )
        {
            return null != this.valueMember && this.valueMember.Length > 0;
        }
        public void ResetValueMember( )
        {
            this.ValueMember = null;
        }

        #endregion //ShouldSerialize/Reset

		#endregion //Protected/Private Methods

		#endregion //Methods

		#region Delegates

		/// <summary>
		/// an object which names a PropertyDescriptor <see cref="Type"/> and <see cref="Name"/>. Only used as an argument to GetItemProperties when a value list is being created
		/// </summary>
		/// <remarks>
		/// <p class="note"><b>Note:</b> An example of where a ValuePropertyDescriptorCreator can be used is create a PropertyDescriptorNew custom object based on the value of a PropertyDescriptorOld</p>
		/// <seealso cref="ValuePropertyDescriptorCreator"/>
		/// </remarks>
		public delegate PropertyDescriptor ValuePropertyDescriptorCreator(Type type, string name);
		
		#endregion Delegates
	}
	#endregion //  BindableMonoValueList
}
