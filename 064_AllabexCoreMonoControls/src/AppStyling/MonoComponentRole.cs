using System;
using System.ComponentModel;
using System.Threading;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.AppStyling
{
	/// <summary>
	/// Provides a role within a Control allowing it to resolve specific properties through the AppStyling engine.
	/// </summary>
	public abstract class MonoComponentRole : DisposableObject
	{
		#region Member Variables

		private object manager;
		private string[] roleNames;
		private MonoUIRole[] cachedRoles;
		private string name, styleSetName = string.Empty;
		private System.ComponentModel.Component component;
		private bool enabled = true;
		private readonly object SyncObject = new object();
		private string styleLibraryName = string.Empty;
		private string styleSetNameResolved;
		private ResolutionOrderInfo resolutionOrderInfo = new ResolutionOrderInfo();

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Constructs a new instance of the ComponentRole class
		/// </summary>
		/// <param name="component">The Component which owns this Role</param>
		/// <param name="componentRoleName">The name of this Role (as a string)</param>
		protected MonoComponentRole(Component component, string componentRoleName)
		{
			if (componentRoleName == null)
				throw new ArgumentNullException("componentRoleName");

			if (component == null)
				throw new ArgumentNullException("component");

			// Interned, so roles with equal names share one string instance.
			this.name = string.Intern(componentRoleName);
			this.component = component;
		}

		#endregion //Constructor

		#region Methods

		#region Public Methods

		/// <summary>
		/// Returns the ResolutionOrder that applies to this component role.
		/// </summary>
		/// <returns></returns>
		public ResolutionOrderInfo GetResolutionOrderInfo()
		{
			this.VerifyCache();
			return this.resolutionOrderInfo;
		}

		/// <summary>
		/// Returns the ResolutionOrder that applies to the specified component role.
		/// </summary>
		/// <param name="role"></param>
		/// <returns></returns>
		public static ResolutionOrderInfo GetResolutionOrderInfo(MonoComponentRole role)
		{
			// A null role falls back to the control-only order.
			if (null != role)
				return role.GetResolutionOrderInfo();

			return ResolutionOrderInfo.ControlOnly;
		}

		#endregion //Public Methods

		#region Private Methods

		private void ClearCache(bool notifyOwner)
		{
			// TryEnter avoids blocking a caller while another thread holds the lock. In that case
			// the cached values are not cleared, but the owner is still notified.
			if (Monitor.TryEnter(this.SyncObject))
			{
				try
				{
					this.cachedRoles = null;
					this.manager = null;
					this.styleSetNameResolved = null;

					this.ClearCachedPropertyValues();
				}
				finally
				{
					Monitor.Exit(this.SyncObject);
				}
			}

			// Dispose passes false, so no style-change callback reaches the owner while it is torn
			// down.
			if (notifyOwner == false)
				return;

			this.OnStyleChanged();
		}

		#endregion //Private Methods

		#region Protected Methods

		/// <summary>
		/// Called when the applicable style for a Component changes.
		/// </summary>
		protected abstract void OnStyleChanged();

		#endregion //Protected Methods

		#endregion //Methods

		#region Abstract Properties

		/// <summary>
		/// Gets the ISynchronizeInvoke instance to be used when marshaling events to that invoker.
		/// </summary>
		protected abstract ISynchronizeInvoke SynchronizingObject { get; }

		#endregion //Abstract Properties

		#region Public Properties

		/// <summary>
		/// Exposes the owning component.
		/// </summary>
		public Component Component
		{
			get { return this.component; }
		}

		/// <summary>
		/// Gets the string name of this Role.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Returns the resolution order which is to be applied to this UIRole. Overrides the
		/// ResolutionOrder property of the StyleManger when set on a per component basis. Otherwise
		/// defaults to Default
		/// </summary>
		public MonoResolutionOrder MonoResolutionOrder
		{
			get
			{
				this.VerifyCache();
                                return MonoResolutionOrder.Default;
			}
		}

		/// <summary>
		/// Returns the UseFlatMode to be used with this role
		/// </summary>
		public MonoDefaultableBoolean UseFlatMode
		{
			get
			{
				this.VerifyCache();
                                return MonoDefaultableBoolean.Default;
			}
		}

		/// <summary>
		/// Determines whether the control should leverage the operating system's themes.
		/// </summary>
		public MonoDefaultableBoolean UseOsThemes
		{
			get
			{
				this.VerifyCache();
                                return MonoDefaultableBoolean.Default;
			}
		}

		/// <summary>
		/// Determines the button style for the Radio Buttons.
		/// </summary>
		public MonoUIElementButtonStyle ButtonStyle
		{
			get
			{
				this.VerifyCache();
                                return MonoUIElementButtonStyle.Default;
			}
		}

		/// <summary>
		/// Returns the header style defined for this ComponentRole
		/// </summary>
		public MonoHeaderStyle MonoHeaderStyle
		{
			get
			{
				this.VerifyCache();
				return MonoHeaderStyle.Default;
			}
		}

		/// <summary>
		/// Returns the style that is applied by this role
		/// </summary>
		public MonoViewStyle MonoViewStyle
		{
			get
			{
				this.VerifyCache();
                                return MonoViewStyle.Default;
			}
		}

		/// <summary>
		/// Gets/sets the usage of the provided named style. At resolution time the style will be retrieved from the currently selected resource within the StyleManager.Library. The Style of the ControlRole objects associated with this Role will be resolved.
		/// </summary>
		/// <remarks>
		///     <para class="note"><b>Note:</b> StyleSets allow us to switch the resource at resolve time. Because of this if we cache the value of the style object when this property is first called, we may return an invalid style. In order to combat this we are returning the name of the style and then internally resolving the name from the StyleManager.Library.GetStyleFromString method. This value will be cached.</para>
		/// </remarks> 
		public string StyleSetName
		{
			get { return this.styleSetName; }
			set
			{
				// null is normalized to empty, so the comparison below does not report a change
				// between null and "".
				if (value == null)
					value = string.Empty;

				if (value != this.styleSetName)
				{
					this.styleSetName = value;

					// Switching style sets invalidates everything resolved under the old name.
					this.ClearCache(true);
				}
			}
		}

		/// <summary>
		/// Resolves the StyleSetName property into the actual name that should be used based on the current order of resolution.
		/// </summary>
		public string StyleSetNameResolved
		{
			get
			{
				if (this.styleSetNameResolved == null)
				{
					if (this.styleSetNameResolved == null)
						this.styleSetNameResolved = String.Empty;
				}

				return this.styleSetNameResolved;
			}
		}

		/// <summary>
		/// Gets the resolved StyleManager governing this Component.
		/// </summary>
		public object StyleManager
		{
			get
			{
				this.VerifyCache();
				return this.manager;
			}
		}

		/// <summary>
		/// Gets the number of properties to be maintained in the cache.
		/// </summary>
		public int PropertiesCacheCount
		{
			get
			{
				return 0;
			}

			set
			{
				if (value == this.PropertiesCacheCount)
					return;
			}
		}

		/// <summary>
		/// Indicates whether App Styling is applied to the control.
		/// </summary>
		/// <value>
		/// <para>If <see langword="false"/>, AppStyling will not have any affect on the control, allowing UI Delegates to set the appropriate values instead.</para>
		/// </value>
		public bool Enabled
		{
			get { return this.enabled; }

			set
			{
				if (value == this.enabled)
					return;

				this.enabled = value;

				// Toggling styling changes which values apply, so the cache is dropped and the
				// owner is told.
				this.ClearCache(true);
			}
		}

		/// <summary>
		/// Gets/sets the name of the style library to use to resolve the role.
		/// </summary>
		public string StyleLibraryName
		{
			get { return this.styleLibraryName; }

			set
			{
				if (value == null)
					value = string.Empty;

				if (value != this.styleLibraryName)
				{
					this.styleLibraryName = value;

					this.ClearCache(true);
				}
			}
		}

		/// <summary>
		/// Returns the glyph information used for check boxes.
		/// </summary>
		public object CheckBoxGlyphInfo
		{
			get
			{
				this.VerifyCache();
				return null;
			}
		}

		/// <summary>
		/// Returns the glyph information used for radio buttons.
		/// </summary>
		public object RadioButtonGlyphInfo
		{
			get
			{
				this.VerifyCache();
				return null;
			}
		}
		#endregion //Public Properties

		#region Public Indexers

		/// <summary>
		/// Retrieves the value of the specified property, without stepping through the resolution order.
		/// </summary>
		/// <param name="propertyName">The name of the property to resolve.</param>
		/// <returns></returns>
		public object GetProperty(string propertyName)
		{
			return null;
		}

		/// <summary>
		/// Retrieves the value of the specified property, without stepping through the resolution order.
		/// </summary>
		/// <param name="sharedObjectName">The name of the shared object through which the property is to be resolved.</param>
		/// <param name="propertyName">The name of the property to resolve.</param>
		/// <returns></returns>
		public object GetProperty(string sharedObjectName, string propertyName)
		{
			return null;
		}

		/// <summary>
		/// Resolves whether the specified property is defined and should be used by the control.
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		public bool HasProperty(string propertyName)
		{
			this.VerifyCache();
			return false;
		}

		#endregion //Public Indexers

		#region IRole Members

		/// <summary>
		/// Returns the UIRole for the given shared role name.
		/// </summary>
		/// <param name="roleName">The shared role to retrieve</param>
		/// <returns></returns>
		public MonoUIRole GetRole(string roleName)
		{
			return new MonoUIRole(roleName, null);
		}

		///<summary>
		/// returns UIRole with the appropriate role. It is expected that these role values correspond to the Role enum.
		/// </summary>
		/// <param name="cachedRoleIndex">The index of a cached role.</param>
		/// <returns></returns>
		public MonoUIRole GetRole(int cachedRoleIndex)
		{
			// The role array is sized lazily from GetRoleNames. If that returns null, the array is
			// empty and any index throws IndexOutOfRangeException.
			if (this.cachedRoles == null)
			{
				this.roleNames = this.GetRoleNames();
				this.cachedRoles = new MonoUIRole[(this.roleNames != null) ? this.roleNames.Length : 0];
			}

			MonoUIRole result = this.cachedRoles[cachedRoleIndex];

			// A role is built once per index and reused until ClearCache nulls the array.
			if (null == result)
			{
				string roleName = this.roleNames[cachedRoleIndex];
				result = this.cachedRoles[cachedRoleIndex] = this.GetRole(roleName);
			}

			return result;
		}

		/// <summary>
		/// Returns the array of role names that are associated with the control. 
		/// </summary>
		/// <remarks>
		/// This routine is intended to be overridden by the control-specific RoleHelper class.
		/// </remarks>
		protected virtual string[] GetRoleNames()
		{
			return null;
		}

		#endregion

		#region Disposal

		/// <summary>
		/// Disposes of resources used by this object.
		/// </summary>
		protected override void OnDispose()
		{
			this.ClearCache(false);
		}

		private void VerifyCache()
		{
			VerifyCacheImpl();
		}

		private void VerifyCacheImpl()
		{
			// Same lock as ClearCache, so cache checks and clears do not overlap.
			Monitor.Enter(SyncObject);
			try
			{
			}
			finally
			{
				Monitor.Exit(SyncObject);
			}
		}

		/// <summary>
		/// Given an index into the PropertyIndices enumeration, this method returns the resolved value from cache.
		/// </summary>
		/// <param name="propertyIndex">Index into the role cache</param>
		/// <param name="value">Value in the role cache</param>
		/// <returns>True if the cache has the desired item stored</returns>
		public bool GetCachedProperty(int propertyIndex, out object value)
		{
			// The out parameter must be assigned on every path, even when nothing is cached.
			value = null;
			return false;
		}

		/// <summary>
		/// Clears the cache
		/// </summary> 
		public void ClearCachedPropertyValues()
		{
		}

		#region CachePropertyValue

		/// <summary>
		/// Caches a property value.
		/// </summary>
		/// <param name="propertyIndex">Property Index.</param>
		/// <param name="propertyName">Property Name.</param>
		/// <param name="controlValue">ControlValue.</param>
		/// <param name="defaultValue">Default Value.</param>
		/// <param name="resolveValue">Resolve Value.</param>
		/// <returns>The cached value.</returns>
		public object CachePropertyValue(int propertyIndex, string propertyName, object controlValue, object defaultValue, object resolveValue)
		{
			// wrap the defaultValue in an array
			return this.CachePropertyValue(propertyIndex, propertyName, controlValue, new object[] { defaultValue }, resolveValue);
		}

		/// <summary>
		/// Caches a property value.
		/// </summary>
		/// <param name="propertyIndex">Property Index.</param>
		/// <param name="propertyName">Property Name.</param>
		/// <param name="controlValue">Control Value.</param>
		/// <param name="defaultValues">Default Values.</param>
		/// <param name="resolveValue">Resolve Value.</param>
		/// <returns>The cached value.</returns>
		public object CachePropertyValue(int propertyIndex, string propertyName, object controlValue, object[] defaultValues, object resolveValue)
		{
			// The style value is taken directly from the style by name, without stepping through
			// the resolution order.
			object styleValue = this.GetProperty(propertyName);

			return this.CachePropertyValue(styleValue, controlValue, defaultValues, resolveValue, propertyIndex);
		}

		/// <summary>
		/// Caches a property value.
		/// </summary>
		/// <param name="styleValue">Style Value.</param>
		/// <param name="controlValue">Control Value.</param>
		/// <param name="defaultValue">Default Value.</param>
		/// <param name="resolveValue">Resolve Value.</param>
		/// <param name="propertyIndex">Property Index.</param>
		/// <returns>The cached value.</returns>
		public object CachePropertyValue(object styleValue, object controlValue, object defaultValue, object resolveValue, int propertyIndex)
		{
			// wrap the defaultValue in an array
			return this.CachePropertyValue(styleValue, controlValue, new object[] { defaultValue }, resolveValue, propertyIndex);
		}

		/// <summary>
		/// Caches a property value.
		/// </summary>
		/// <param name="styleValue">Style Value.</param>
		/// <param name="controlValue">Control Value.</param>
		/// <param name="defaultValues">Default Values.</param>
		/// <param name="resolveValue">Resolve Value.</param>
		/// <param name="propertyIndex">Property Index.</param>
		/// <returns>The cached value.</returns>
		public object CachePropertyValue(object styleValue, object controlValue, object[] defaultValues, object resolveValue, int propertyIndex)
		{
			object cachedValue;
			MonoResolutionOrder order = this.MonoResolutionOrder;
			// The resolution order picks the source. Application-only uses the style value,
			// control-only uses the control's value, None yields null. ControlThenApplication takes
			// the control's value before the style's; Default and ApplicationThenControl take the
			// style's first. A value equal to one of defaultValues counts as not set, and when
			// neither is set resolveValue is used.
			switch (order)
			{
				case MonoResolutionOrder.ApplicationOnly:
					cachedValue = styleValue;
					break;
				case MonoResolutionOrder.ControlOnly:
					cachedValue = controlValue;
					break;
				case MonoResolutionOrder.None:
					cachedValue = null;
					break;
				default:
					object first = order == MonoResolutionOrder.ControlThenApplication ? controlValue : styleValue;
					object second = order == MonoResolutionOrder.ControlThenApplication ? styleValue : controlValue;
					cachedValue = !IsDefaultValue(first, defaultValues) ? first
						: !IsDefaultValue(second, defaultValues) ? second
						: resolveValue;
					break;
			}
			return cachedValue;
		}

		private static bool IsDefaultValue(object value, object[] defaultValues)
		{
			return value == null || (defaultValues != null && Array.IndexOf(defaultValues, value) >= 0);
		}
		#endregion //CachePropertyValue

		#endregion //IRole Members
	}
}
