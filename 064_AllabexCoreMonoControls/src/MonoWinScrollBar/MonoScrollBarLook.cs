using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.MonoWinTabs;
using Allabex.Core.MonoControls.AppStyling;

#pragma warning disable 1591

namespace Allabex.Core.MonoControls.MonoWinScrollBar
{
	/// <summary>
	/// Holds and resolves appearance information for an ScrollBar.
	/// </summary>
	[Serializable()]
	public class MonoScrollBarLook : SubObjectBase, 
		IMonoSupportPresets,
                                ISerializable, IDeserializationCallback
	{
		/// <summary>
		/// Shared default for both minimum thumb width and height, matching their DefaultValue(0)
		/// attributes and the value Reset assigns.
		/// </summary>
		internal const int DefaultMinScrollThumbExtent = 0;

		/// <summary>
		/// Default means the decision is left to resolution; only True and False are explicit.
		/// </summary>
		private MonoDefaultableBoolean showMinMaxButtons;

		private MonoScrollBarArrowStyle _ScrollBarArrowStyle;

		/// <summary>
		/// May be null when the parameterless constructor is used until InitializeAppearances
		/// supplies a collection.
		/// </summary>
		private MonoAppearancesCollection appearances;
		//
		private MonoAppearanceHolder appearanceHolder;
		/// <summary>
		/// Holders stay null until first accessed; null and an empty holder both count as unset.
		/// </summary>
		private MonoAppearanceHolder buttonAppearanceHolder;
		private MonoAppearanceHolder thumbAppearanceHolder;
		private MonoAppearanceHolder trackAppearanceHolder;
		//
		private MonoAppearanceHolder appearanceHorizontalHolder;
		private MonoAppearanceHolder appearanceVerticalHolder;
		private MonoAppearanceHolder buttonAppearanceHorizontalHolder;
		private MonoAppearanceHolder buttonAppearanceVerticalHolder;
		private MonoAppearanceHolder thumbAppearanceHorizontalHolder;
		private MonoAppearanceHolder thumbAppearanceVerticalHolder;
		private MonoAppearanceHolder trackAppearanceHorizontalHolder;
		private MonoAppearanceHolder trackAppearanceVerticalHolder;
		//
		private ResolveAppearanceCallback appearanceCallback;
		/// <summary>
		/// When set, a callback takes the place of the look's own appearances for that part during
		/// resolution.
		/// </summary>
		private ResolveAppearanceCallback buttonAppearanceCallback;
		private ResolveAppearanceCallback thumbAppearanceCallback;
		private ResolveAppearanceCallback trackAppearanceCallback;

		//
		private int minimumThumbWidth;

		//
		private int minimumThumbHeight;

		//
		private MonoScrollBarViewStyle viewStyle;


		/// <summary>
		/// Gets/sets whether buttons to scroll by one line are visible at the ends of the scrolling area.
		/// </summary>
		[Obsolete("The 'MinMaxButtonsVisible' property has been deprecated to support application styling. The 'ShowMinMaxButtons' property shoud be used instead.")]
		public bool MinMaxButtonsVisible
		{
			get
			{
				// Only an explicit True reads as true here, so both Default and False come back as
				// false through this deprecated property.
				return this.showMinMaxButtons == MonoDefaultableBoolean.True;
			}

			set
			{
				// Clearing maps to Default, not False, so turning the old flag off hands the
				// decision back to resolution instead of forcing the buttons hidden.
				this.ShowMinMaxButtons = value ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.Default;
			}
		}

		/// <summary>
		/// Gets or sets whether the +/- buttons will be visible at the ends of the scroll bar.
		/// </summary>
		[DefaultValue(MonoDefaultableBoolean.Default)]
		public MonoDefaultableBoolean ShowMinMaxButtons
		{
			get
			{
				return this.showMinMaxButtons;
			}
			set
			{
				if (value == this.showMinMaxButtons)
					return;

				this.showMinMaxButtons = value;

				// Both ids are raised because the deprecated MinMaxButtonsVisible reads this same
				// field, so anything bound to either name sees the change.
				NotifyPropChange((Enum)MonoScrollBarPropertyIds.MinMaxButtonsVisible);
				NotifyPropChange((Enum)MonoScrollBarPropertyIds.ShowMinMaxButtons);
			}
		}

		/// <summary>
		/// Gets or sets the style of the arrow buttons of the scroll bar.
		/// </summary>
		public MonoScrollBarArrowStyle ScrollBarArrowStyle
		{
			get
			{
				return this._ScrollBarArrowStyle;
			}
			set
			{
				// The equality check runs before validation, so assigning the current value never
				// throws, even when that value is not a defined member.
				if (value == this._ScrollBarArrowStyle)
					return;

				// Enum casts can carry any integer, so values outside the declared members are
				// rejected here and the old style is kept.
				if (!Enum.IsDefined(typeof(MonoScrollBarArrowStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoScrollBarArrowStyle));

				this._ScrollBarArrowStyle = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.ScrollBarArrowStyle);
			}
		}

		/// <summary>
		/// Used to control the appearance of the ScrollBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase Appearance
		{
			get
			{
				// The holder is created on first read, so reading Appearance is never side-effect
				// free; code that only needs to know whether a value is set uses HasAppearance
				// instead.
				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					// The look listens to its holder from the moment the holder exists, so changes
					// made inside the appearance reach this object's handler.
					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				// The collection is re-assigned on every read so a holder created before
				// InitializeAppearances still points at the current collection.
				this.appearanceHolder.Collection = this.appearances;

				return this.appearanceHolder.Appearance;
			}
			set
			{
				// The early exit only applies when the holder already holds an appearance, so the
				// first assignment of any value, including null, always goes through and notifies.
				if (this.appearanceHolder != null && this.appearanceHolder.HasAppearance && value == this.appearanceHolder.Appearance)
					return;

				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				// The collection is set before the appearance so the holder can relate the new
				// value to the current collection.
				this.appearanceHolder.Collection = this.appearances;
				this.appearanceHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.Appearance);
			}
		}

		/// <summary>
		/// Returns true if the 'Appearance' property is set.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasAppearance
		{
			get
			{
				// Checking the field avoids the getter, which would create a holder just to answer
				// the question.
				if (this.appearanceHolder != null)
					return this.appearanceHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of a horizontal ScrollBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase AppearanceHorizontal
		{
			get
			{
				if (this.appearanceHorizontalHolder == null)
				{
					this.appearanceHorizontalHolder = new MonoAppearanceHolder();
					this.appearanceHorizontalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.appearanceHorizontalHolder.Collection = this.appearances;

				return this.appearanceHorizontalHolder.Appearance;
			}
			set
			{
				if (this.appearanceHorizontalHolder != null && this.appearanceHorizontalHolder.HasAppearance && value == this.appearanceHorizontalHolder.Appearance)
					return;

				if (this.appearanceHorizontalHolder == null)
				{
					this.appearanceHorizontalHolder = new MonoAppearanceHolder();
					this.appearanceHorizontalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.appearanceHorizontalHolder.Collection = this.appearances;
				this.appearanceHorizontalHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.AppearanceHorizontal);
			}
		}

		/// <summary>
		/// Returns true if the 'AppearanceHorizontal' property is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasAppearanceHorizontal
		{
			get
			{
				if (this.appearanceHorizontalHolder != null)
					return this.appearanceHorizontalHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of a vertical ScrollBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase AppearanceVertical
		{
			get
			{
				if (this.appearanceVerticalHolder == null)
				{
					this.appearanceVerticalHolder = new MonoAppearanceHolder();
					this.appearanceVerticalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.appearanceVerticalHolder.Collection = this.appearances;

				return this.appearanceVerticalHolder.Appearance;
			}
			set
			{
				if (this.appearanceVerticalHolder != null && this.appearanceVerticalHolder.HasAppearance && value == this.appearanceVerticalHolder.Appearance)
					return;

				if (this.appearanceVerticalHolder == null)
				{
					this.appearanceVerticalHolder = new MonoAppearanceHolder();
					this.appearanceVerticalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.appearanceVerticalHolder.Collection = this.appearances;
				this.appearanceVerticalHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.AppearanceVertical);
			}
		}

		/// <summary>
		/// Returns true if the 'AppearanceVertical' property is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasAppearanceVertical
		{
			get
			{
				if (this.appearanceVerticalHolder != null)
					return this.appearanceVerticalHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of the arrows of the ScrollBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ButtonAppearance
		{
			get
			{
				if (this.buttonAppearanceHolder == null)
				{
					this.buttonAppearanceHolder = new MonoAppearanceHolder();
					this.buttonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.buttonAppearanceHolder.Collection = this.appearances;

				return this.buttonAppearanceHolder.Appearance;
			}
			set
			{
				if (this.buttonAppearanceHolder != null && this.buttonAppearanceHolder.HasAppearance && value == this.buttonAppearanceHolder.Appearance)
					return;

				if (this.buttonAppearanceHolder == null)
				{
					this.buttonAppearanceHolder = new MonoAppearanceHolder();
					this.buttonAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.buttonAppearanceHolder.Collection = this.appearances;
				this.buttonAppearanceHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.ButtonAppearance);
			}
		}

		/// <summary>
		/// Returns true if the 'ButtonAppearance' property is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasButtonAppearance
		{
			get
			{
				if (this.buttonAppearanceHolder != null)
					return this.buttonAppearanceHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of the arrows of a horizontal ScrollBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ButtonAppearanceHorizontal
		{
			get
			{
				if (this.buttonAppearanceHorizontalHolder == null)
				{
					this.buttonAppearanceHorizontalHolder = new MonoAppearanceHolder();
					this.buttonAppearanceHorizontalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.buttonAppearanceHorizontalHolder.Collection = this.appearances;

				return this.buttonAppearanceHorizontalHolder.Appearance;
			}
			set
			{
				if (this.buttonAppearanceHorizontalHolder != null && this.buttonAppearanceHorizontalHolder.HasAppearance && value == this.buttonAppearanceHorizontalHolder.Appearance)
					return;

				if (this.buttonAppearanceHorizontalHolder == null)
				{
					this.buttonAppearanceHorizontalHolder = new MonoAppearanceHolder();
					this.buttonAppearanceHorizontalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.buttonAppearanceHorizontalHolder.Collection = this.appearances;
				this.buttonAppearanceHorizontalHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.ButtonAppearanceHorizontal);
			}
		}

		/// <summary>
		/// Returns true if the 'ButtonAppearanceHorizontal' property is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasButtonAppearanceHorizontal
		{
			get
			{
				if (this.buttonAppearanceHorizontalHolder != null)
					return this.buttonAppearanceHorizontalHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of the arrows of a vertical ScrollBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ButtonAppearanceVertical
		{
			get
			{
				if (this.buttonAppearanceVerticalHolder == null)
				{
					this.buttonAppearanceVerticalHolder = new MonoAppearanceHolder();
					this.buttonAppearanceVerticalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.buttonAppearanceVerticalHolder.Collection = this.appearances;

				return this.buttonAppearanceVerticalHolder.Appearance;
			}
			set
			{
				if (this.buttonAppearanceVerticalHolder != null && this.buttonAppearanceVerticalHolder.HasAppearance && value == this.buttonAppearanceVerticalHolder.Appearance)
					return;

				if (this.buttonAppearanceVerticalHolder == null)
				{
					this.buttonAppearanceVerticalHolder = new MonoAppearanceHolder();
					this.buttonAppearanceVerticalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.buttonAppearanceVerticalHolder.Collection = this.appearances;
				this.buttonAppearanceVerticalHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.ButtonAppearanceVertical);
			}
		}

		/// <summary>
		/// Returns true if the 'ButtonAppearanceVertical' property is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasButtonAppearanceVertical
		{
			get
			{
				if (this.buttonAppearanceVerticalHolder != null)
					return this.buttonAppearanceVerticalHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of the thumbs of the ScrollBar.
		/// The thumb moves proportionally to represent the position of the scrolling area in the scrolled area.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ThumbAppearance
		{
			get
			{
				if (this.thumbAppearanceHolder == null)
				{
					this.thumbAppearanceHolder = new MonoAppearanceHolder();
					this.thumbAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.thumbAppearanceHolder.Collection = this.appearances;

				return this.thumbAppearanceHolder.Appearance;
			}
			set
			{
				if (this.thumbAppearanceHolder != null && this.thumbAppearanceHolder.HasAppearance && value == this.thumbAppearanceHolder.Appearance)
					return;

				if (this.thumbAppearanceHolder == null)
				{
					this.thumbAppearanceHolder = new MonoAppearanceHolder();
					this.thumbAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.thumbAppearanceHolder.Collection = this.appearances;
				this.thumbAppearanceHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.ThumbAppearance);
			}
		}

		/// <summary>
		/// Returns true if the 'ThumbAppearance' property is set.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasThumbAppearance
		{
			get
			{
				if (this.thumbAppearanceHolder != null)
					return this.thumbAppearanceHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of the thumbs of a horizontal ScrollBar.
		/// The thumb moves proportionally to represent the position of the scrolling area in the scrolled area.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ThumbAppearanceHorizontal
		{
			get
			{
				if (this.thumbAppearanceHorizontalHolder == null)
				{
					this.thumbAppearanceHorizontalHolder = new MonoAppearanceHolder();
					this.thumbAppearanceHorizontalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.thumbAppearanceHorizontalHolder.Collection = this.appearances;

				return this.thumbAppearanceHorizontalHolder.Appearance;
			}
			set
			{
				if (this.thumbAppearanceHorizontalHolder != null && this.thumbAppearanceHorizontalHolder.HasAppearance && value == this.thumbAppearanceHorizontalHolder.Appearance)
					return;

				if (this.thumbAppearanceHorizontalHolder == null)
				{
					this.thumbAppearanceHorizontalHolder = new MonoAppearanceHolder();
					this.thumbAppearanceHorizontalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.thumbAppearanceHorizontalHolder.Collection = this.appearances;
				this.thumbAppearanceHorizontalHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.ThumbAppearanceHorizontal);
			}
		}

		/// <summary>
		/// Returns true if the 'ThumbAppearanceHorizontal' property is set.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasThumbAppearanceHorizontal
		{
			get
			{
				if (this.thumbAppearanceHorizontalHolder != null)
					return this.thumbAppearanceHorizontalHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of the thumbs of a vertical ScrollBar.
		/// The thumb moves proportionally to represent the position of the scrolling area in the scrolled area.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ThumbAppearanceVertical
		{
			get
			{
				if (this.thumbAppearanceVerticalHolder == null)
				{
					this.thumbAppearanceVerticalHolder = new MonoAppearanceHolder();
					this.thumbAppearanceVerticalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.thumbAppearanceVerticalHolder.Collection = this.appearances;

				return this.thumbAppearanceVerticalHolder.Appearance;
			}
			set
			{
				if (this.thumbAppearanceVerticalHolder != null && this.thumbAppearanceVerticalHolder.HasAppearance && value == this.thumbAppearanceVerticalHolder.Appearance)
					return;

				if (this.thumbAppearanceVerticalHolder == null)
				{
					this.thumbAppearanceVerticalHolder = new MonoAppearanceHolder();
					this.thumbAppearanceVerticalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.thumbAppearanceVerticalHolder.Collection = this.appearances;
				this.thumbAppearanceVerticalHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.ThumbAppearanceVertical);
			}
		}

		/// <summary>
		/// Returns true if the 'ThumbAppearanceVertical' property is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasThumbAppearanceVertical
		{
			get
			{
				if (this.thumbAppearanceVerticalHolder != null)
					return this.thumbAppearanceVerticalHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of the track of the ScrollBar.
		/// The track is the scrolling area of the ScrollBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase TrackAppearance
		{
			get
			{
				if (this.trackAppearanceHolder == null)
				{
					this.trackAppearanceHolder = new MonoAppearanceHolder();
					this.trackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.trackAppearanceHolder.Collection = this.appearances;

				return this.trackAppearanceHolder.Appearance;
			}
			set
			{
				if (this.trackAppearanceHolder != null && this.trackAppearanceHolder.HasAppearance && value == this.trackAppearanceHolder.Appearance)
					return;

				if (this.trackAppearanceHolder == null)
				{
					this.trackAppearanceHolder = new MonoAppearanceHolder();
					this.trackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.trackAppearanceHolder.Collection = this.appearances;
				this.trackAppearanceHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.TrackAppearance);
			}
		}

		/// <summary>
		/// Returns true if the 'TrackAppearance' property is set.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasTrackAppearance
		{
			get
			{
				if (this.trackAppearanceHolder != null)
					return this.trackAppearanceHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of the track of a horizontal ScrollBar.
		/// The track is the scrolling area of the ScrollBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase TrackAppearanceHorizontal
		{
			get
			{
				if (this.trackAppearanceHorizontalHolder == null)
				{
					this.trackAppearanceHorizontalHolder = new MonoAppearanceHolder();
					this.trackAppearanceHorizontalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.trackAppearanceHorizontalHolder.Collection = this.appearances;

				return this.trackAppearanceHorizontalHolder.Appearance;
			}
			set
			{
				if (this.trackAppearanceHorizontalHolder != null && this.trackAppearanceHorizontalHolder.HasAppearance && value == this.trackAppearanceHorizontalHolder.Appearance)
					return;

				if (this.trackAppearanceHorizontalHolder == null)
				{
					this.trackAppearanceHorizontalHolder = new MonoAppearanceHolder();
					this.trackAppearanceHorizontalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.trackAppearanceHorizontalHolder.Collection = this.appearances;
				this.trackAppearanceHorizontalHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.TrackAppearanceHorizontal);
			}
		}

		/// <summary>
		/// Returns true if the 'TrackAppearanceHorizontal' property is set.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasTrackAppearanceHorizontal
		{
			get
			{
				if (this.trackAppearanceHorizontalHolder != null)
					return this.trackAppearanceHorizontalHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Used to control the appearance of the track of a vertical ScrollBar.
		/// The track is the scrolling area of the ScrollBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase TrackAppearanceVertical
		{
			get
			{
				if (this.trackAppearanceVerticalHolder == null)
				{
					this.trackAppearanceVerticalHolder = new MonoAppearanceHolder();
					this.trackAppearanceVerticalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.trackAppearanceVerticalHolder.Collection = this.appearances;

				return this.trackAppearanceVerticalHolder.Appearance;
			}
			set
			{
				if (this.trackAppearanceVerticalHolder != null && this.trackAppearanceVerticalHolder.HasAppearance && value == this.trackAppearanceVerticalHolder.Appearance)
					return;

				if (this.trackAppearanceVerticalHolder == null)
				{
					this.trackAppearanceVerticalHolder = new MonoAppearanceHolder();
					this.trackAppearanceVerticalHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.trackAppearanceVerticalHolder.Collection = this.appearances;
				this.trackAppearanceVerticalHolder.Appearance = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.TrackAppearanceVertical);
			}
		}

		/// <summary>
		/// Returns true if the 'TrackAppearanceVertical' property is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasTrackAppearanceVertical
		{
			get
			{
				if (this.trackAppearanceVerticalHolder != null)
					return this.trackAppearanceVerticalHolder.HasAppearance;

				return false;
			}
		}

		/// <summary>
		/// Gets or sets a callback for resolving the appearance of the ScrollBar.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ResolveAppearanceCallback AppearanceCallback
		{
			get
			{
				return this.appearanceCallback;
			}
			set
			{
				this.appearanceCallback = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ResolveAppearanceCallback ButtonAppearanceCallback
		{
			get
			{
				return this.buttonAppearanceCallback;
			}
			set
			{
				this.buttonAppearanceCallback = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ResolveAppearanceCallback ThumbAppearanceCallback
		{
			get
			{
				return this.thumbAppearanceCallback;
			}
			set
			{
				this.thumbAppearanceCallback = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ResolveAppearanceCallback TrackAppearanceCallback
		{
			get
			{
				return this.trackAppearanceCallback;
			}
			set
			{
				this.trackAppearanceCallback = value;
			}
		}


		/// <summary>
		/// The minimum width of the scroll thumb.
		/// </summary>
        
		[DefaultValue(0)]
		public int MinimumThumbWidth
		{
			get
			{
				return this.minimumThumbWidth;
			}
			set
			{
				// The equality check comes first, so reassigning the current value never throws.
				if (value == this.minimumThumbWidth)
					return;

				// Zero is allowed and is the default; only negative sizes are rejected.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value", value, "ValueBelowMinimum");
				}

				this.minimumThumbWidth = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.MinimumThumbWidth);
			}
		}

		/// <summary>
		/// The minimum height of the scroll thumb. Default: 0
		/// </summary>
		[DefaultValue(0)]
		public int MinimumThumbHeight
		{
			get
			{
				return this.minimumThumbHeight;
			}
			set
			{
				// The equality check comes first, so reassigning the current value never throws.
				if (value == this.minimumThumbHeight)
					return;

				// Zero is allowed and is the default; only negative sizes are rejected.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value", value, "ValueBelowMinimum");
				}

				this.minimumThumbHeight = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.MinimumThumbHeight);
			}
		}

		/// <summary>
		/// Gets or sets which style is used to render the scrollbar. Default: 'Default'
		/// </summary>
		[DefaultValue(MonoScrollBarViewStyle.Default)]
		public MonoScrollBarViewStyle ViewStyle
		{
			get
			{
				return this.viewStyle;
			}
			set
			{
				// Equal values return before validation, so the current value never throws.
				if (this.viewStyle == value)
					return;

				// Integers cast to the enum outside its members are rejected and the old style is
				// kept.
				if (!Enum.IsDefined(typeof(MonoScrollBarViewStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoScrollBarViewStyle));

				this.viewStyle = value;

				NotifyPropChange((Enum)MonoScrollBarPropertyIds.ViewStyle);
			}
		}



		/// <summary>
		/// Constructor
		/// </summary>
		public MonoScrollBarLook()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="appearances"></param>
		public MonoScrollBarLook(MonoAppearancesCollection appearances)
		{
			// The collection is only stored; holders pick it up when they are first created or
			// read.
			this.appearances = appearances;
		}
		#region UNUSED SERIALIZATION CODE

		/// <summary>
		/// Initializes a new instance of the <see cref="MonoScrollBarLook"/> class during deserialization.
		/// </summary>
		/// <param name="info">serialized info</param>
		/// <param name="context">serialized context</param>
		protected MonoScrollBarLook(SerializationInfo info, StreamingContext context)
		{
		}

		/// <summary>
		/// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the target object.
		/// </summary>
		/// <param name="info">serialized info</param>
		/// <param name="context">serialized context</param>
		[SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter=true)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		/// <summary>
		/// Called when deserialization has been completed.
		/// </summary>
		/// <param name="sender">the object which raised the event</param>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
		}

		#endregion //UNUSED SERIALIZATION CODE


		#region ShouldSerialize and Reset methods

		/// <summary>
		/// Called by the Designer to determine if 'MinMaxButtonsVisible' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMinMaxButtonsVisible( )
		{
			// We don't need to persist this property because it
			// is redundant to the ShowMinMaxButtons property which
			// is serialized. 
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMinMaxButtonsVisible( )
		{
			// Default rather than False, matching the setter of the deprecated property.
			this.ShowMinMaxButtons = MonoDefaultableBoolean.Default;
		}		
		
		/// <summary>
		/// Called by the Designer to determine if 'ScrollBarArrowStyle' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeScrollBarArrowStyle()
		{
			// Default is the unpersisted value, matching what ResetScrollBarArrowStyle assigns.
			return this._ScrollBarArrowStyle != MonoScrollBarArrowStyle.Default;
		}

		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetScrollBarArrowStyle()
		{
			this.ScrollBarArrowStyle = MonoScrollBarArrowStyle.Default;
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'Appearance' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAppearance( )
		{
			// Appearances are never persisted through this look, so ShouldSerialize depends only
			// on the scalar settings.
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance( )
		{
			// The check uses HasAppearance so a reset never creates a holder, and nothing is
			// reported when no appearance was set.
			if ( this.HasAppearance )
			{				
				this.appearanceHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.Appearance );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'AppearanceHorizontal' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAppearanceHorizontal( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearanceHorizontal( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasAppearanceHorizontal )
			{				
				this.appearanceHorizontalHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.AppearanceHorizontal );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'AppearanceVertical' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAppearanceVertical( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearanceVertical( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasAppearanceVertical )
			{				
				this.appearanceVerticalHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.AppearanceVertical );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'ButtonAppearance' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeButtonAppearance( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetButtonAppearance( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasButtonAppearance )
			{				
				this.buttonAppearanceHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.ButtonAppearance );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'ButtonAppearanceHorizontal' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeButtonAppearanceHorizontal( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetButtonAppearanceHorizontal( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasButtonAppearanceHorizontal )
			{				
				this.buttonAppearanceHorizontalHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.ButtonAppearanceHorizontal );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'ButtonAppearanceVertical' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeButtonAppearanceVertical( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetButtonAppearanceVertical( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasButtonAppearanceVertical )
			{				
				this.buttonAppearanceVerticalHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.ButtonAppearanceVertical );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'ThumbAppearance' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeThumbAppearance( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetThumbAppearance( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasThumbAppearance )
			{				
				this.thumbAppearanceHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.ThumbAppearance );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'ThumbAppearanceHorizontal' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeThumbAppearanceHorizontal( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetThumbAppearanceHorizontal( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasThumbAppearanceHorizontal )
			{				
				this.thumbAppearanceHorizontalHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.ThumbAppearanceHorizontal );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'ThumbAppearanceVertical' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeThumbAppearanceVertical( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetThumbAppearanceVertical( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasThumbAppearanceVertical )
			{				
				this.thumbAppearanceVerticalHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.ThumbAppearanceVertical );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'TrackAppearance' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTrackAppearance( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTrackAppearance( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasTrackAppearance )
			{				
				this.trackAppearanceHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.TrackAppearance );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'TrackAppearanceHorizontal' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTrackAppearanceHorizontal( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTrackAppearanceHorizontal( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasTrackAppearanceHorizontal )
			{				
				this.trackAppearanceHorizontalHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.TrackAppearanceHorizontal );
			}
		}
		
		/// <summary>
		/// Called by the Designer to determine if 'TrackAppearanceVertical' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTrackAppearanceVertical( )
		{
			return false;
		}
		
		/// <summary>
		/// Called by the Designer when we right-click a property and select Reset
		/// /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTrackAppearanceVertical( )
		{
			// Checked through the Has property so no holder is created and nothing is reported
			// when unset.
			if ( this.HasTrackAppearanceVertical )
			{				
				this.trackAppearanceVerticalHolder.Reset();
				this.NotifyPropChange( (Enum)MonoScrollBarPropertyIds.TrackAppearanceVertical );
			}
		}


		/// <summary>
		/// Called by the Designer to determine if 'ViewStyle' should be persisted
		/// </summary>
		/// <returns>True if the value is non-default</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeViewStyle()
		{
			// Default is the unpersisted value, matching what Reset assigns.
			return this.viewStyle != MonoScrollBarViewStyle.Default;
		}
		#endregion //ShouldSerialize and Reset methods


		#region InitializeAppearances

		/// <summary>
		/// Initializes the look's appearances with the specified appearance collection.
		/// </summary>
		/// <param name="appearances">Specifies the appearance collection that the appearances will initialized with.</param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void InitializeAppearances(MonoAppearancesCollection appearances)
		{
			// The field is updated first so holders created later by a getter also receive this
			// collection.
			this.appearances = appearances;

			// Only holders that already exist are re-pointed; the rest are created lazily and take
			// the collection at that time.
			if (this.appearanceHolder != null)
				this.appearanceHolder.Collection = appearances;

			if (this.appearanceHorizontalHolder != null)
				this.appearanceHorizontalHolder.Collection = appearances;

			if (this.appearanceVerticalHolder != null)
				this.appearanceVerticalHolder.Collection = appearances;

			if (this.buttonAppearanceHolder != null)
				this.buttonAppearanceHolder.Collection = appearances;

			if (this.buttonAppearanceHorizontalHolder != null)
				this.buttonAppearanceHorizontalHolder.Collection = appearances;

			if (this.buttonAppearanceVerticalHolder != null)
				this.buttonAppearanceVerticalHolder.Collection = appearances;

			if (this.thumbAppearanceHolder != null)
				this.thumbAppearanceHolder.Collection = appearances;

			if (this.thumbAppearanceHorizontalHolder != null)
				this.thumbAppearanceHorizontalHolder.Collection = appearances;

			if (this.thumbAppearanceVerticalHolder != null)
				this.thumbAppearanceVerticalHolder.Collection = appearances;

			if (this.trackAppearanceHolder != null)
				this.trackAppearanceHolder.Collection = appearances;

			if (this.trackAppearanceHorizontalHolder != null)
				this.trackAppearanceHorizontalHolder.Collection = appearances;

			if (this.trackAppearanceVerticalHolder != null)
				this.trackAppearanceVerticalHolder.Collection = appearances;

		}

		#endregion // InitializeAppearances

		#region Reset

		/// <summary>
		/// Resets the ScrollBarLook to its default state.
		/// </summary>
		public void Reset()
		{
			// Each reset below goes through the public reset or setter, so every value that
			// actually changes raises its own notification.
			ResetAppearance();
			ResetAppearanceHorizontal();
			ResetAppearanceVertical();

			ResetButtonAppearance();			
			ResetButtonAppearanceHorizontal();
			ResetButtonAppearanceVertical();

			ResetThumbAppearance();			
			ResetThumbAppearanceHorizontal();
			ResetThumbAppearanceVertical();

			ResetTrackAppearance();	
			ResetTrackAppearanceHorizontal();
			ResetTrackAppearanceVertical();

			// This resets ShowMinMaxButtons to Default, which also covers the deprecated alias.
			ResetMinMaxButtonsVisible();
			ResetScrollBarArrowStyle();

			this.ResetTag();

			// Going through the setters means unchanged values raise nothing, and the constant
			// being 0 keeps the negative check from firing.
			this.MinimumThumbHeight = MonoScrollBarLook.DefaultMinScrollThumbExtent;
			
			this.MinimumThumbWidth  = MonoScrollBarLook.DefaultMinScrollThumbExtent;
			// Default is assigned through the setter, which requires it to be a defined member of
			// the enum.
			this.ViewStyle			= MonoScrollBarViewStyle.Default;
		}

		#endregion // Reset

		#region ShouldSerialize

		/// <summary>
		/// Returns true if any property settings need to be persisted
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerialize()
		{
			// We don't need to check the MinMaxButtonsVisible prop because
			// is redundant to the ShowMinMaxButtons property which
			// is serialized. 
			//
			  if (this.ShouldSerializeAppearance()			||
				this.ShouldSerializeAppearanceHorizontal()	||
				this.ShouldSerializeAppearanceVertical()	||
				this.ShouldSerializeButtonAppearance()		||
				this.ShouldSerializeButtonAppearanceHorizontal()	||
				this.ShouldSerializeButtonAppearanceVertical()	||
				this.ShouldSerializeThumbAppearance()		||
				this.ShouldSerializeThumbAppearanceHorizontal()	||
				this.ShouldSerializeThumbAppearanceVertical()	||
				this.ShouldSerializeTrackAppearance()		||
				this.ShouldSerializeTrackAppearanceHorizontal()		||
				this.ShouldSerializeTrackAppearanceVertical()		||
				this.showMinMaxButtons != MonoDefaultableBoolean.Default ||
				this.ShouldSerializeScrollBarArrowStyle()    ||
				this.MinimumThumbHeight != MonoScrollBarLook.DefaultMinScrollThumbExtent ||	
				this.MinimumThumbWidth != MonoScrollBarLook.DefaultMinScrollThumbExtent ||
				this.ShouldSerializeViewStyle())
				return true;

			return false;
		}

		#endregion // ShouldSerialize

		#region Private/Internal Methods
		
		#region OnDispose

		/// <summary>
		/// Called when the object is being disposed.
		/// </summary>
		protected override void OnDispose()
		{
			// The handler is detached before the holder is reset, so whatever the reset reports is
			// no longer routed back into this object while it is being disposed.
			if (this.HasAppearance)
			{
				this.appearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.appearanceHolder.Reset();
				// Dropping the reference means a later getter would build a fresh, unset holder.
				this.appearanceHolder = null;
			}

			if (this.HasAppearanceHorizontal)
			{
				this.appearanceHorizontalHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.appearanceHorizontalHolder.Reset();
				this.appearanceHorizontalHolder = null;
			}

			if (this.HasAppearanceVertical)
			{
				this.appearanceVerticalHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.appearanceVerticalHolder.Reset();
				this.appearanceVerticalHolder = null;
			}

			if (this.HasButtonAppearance)
			{
				this.buttonAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.buttonAppearanceHolder.Reset();
				this.buttonAppearanceHolder = null;
			}

			if (this.HasButtonAppearanceHorizontal)
			{
				this.buttonAppearanceHorizontalHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.buttonAppearanceHorizontalHolder.Reset();
				this.buttonAppearanceHorizontalHolder = null;
			}

			if (this.HasButtonAppearanceVertical)
			{
				this.buttonAppearanceVerticalHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.buttonAppearanceVerticalHolder.Reset();
				this.buttonAppearanceVerticalHolder = null;
			}

			if (this.HasThumbAppearance)
			{
				this.thumbAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.thumbAppearanceHolder.Reset();
				this.thumbAppearanceHolder = null;
			}

			if (this.HasThumbAppearanceHorizontal)
			{
				this.thumbAppearanceHorizontalHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.thumbAppearanceHorizontalHolder.Reset();
				this.thumbAppearanceHorizontalHolder = null;
			}

			if (this.HasThumbAppearanceVertical)
			{
				this.thumbAppearanceVerticalHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.thumbAppearanceVerticalHolder.Reset();
				this.thumbAppearanceVerticalHolder = null;
			}

			if (this.HasTrackAppearance)
			{
				this.trackAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.trackAppearanceHolder.Reset();
				this.trackAppearanceHolder = null;
			}

			if (this.HasTrackAppearanceHorizontal)
			{
				this.trackAppearanceHorizontalHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.trackAppearanceHorizontalHolder.Reset();
				this.trackAppearanceHorizontalHolder = null;
			}

			if (this.HasTrackAppearanceVertical)
			{
				this.trackAppearanceVerticalHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this.trackAppearanceVerticalHolder.Reset();
				this.trackAppearanceVerticalHolder = null;
			}
		
			// The base disposal runs last, after all holders have been released.
			base.OnDispose();
		}

		#endregion // OnDispose

		#region OnSubObjectPropChanged

		/// <summary>
		/// Method that is called when a sub object notifies us of a prop change.
		/// </summary>
		/// <param name="propChangeInfo">Information relating to the property change being reported by the subobject</param>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
			// Nothing to do here because we are simply a holder
		}

		#endregion // OnSubObjectPropChanged

		#endregion //Private/Internal Methods	


		#region CloneMe

		public MonoScrollBarLook Clone()
		{
			// The copy shares the same appearances collection, so named appearances keep resolving
			// against it.
			MonoScrollBarLook newLook = new MonoScrollBarLook( this.appearances );
			
			// Each set appearance is cloned, so editing the copy's appearances leaves this look's
			// untouched; unset ones stay unset rather than being created.
			if ( this.HasAppearance )
				newLook.Appearance = (MonoAppearanceBase)this.Appearance.Clone();

			if ( this.HasAppearanceHorizontal )
				newLook.AppearanceHorizontal = (MonoAppearanceBase)this.AppearanceHorizontal.Clone();

			if ( this.HasAppearanceVertical )
				newLook.AppearanceVertical = (MonoAppearanceBase)this.AppearanceVertical.Clone();			

			if ( this.HasButtonAppearance )
				newLook.ButtonAppearance = (MonoAppearanceBase)this.ButtonAppearance.Clone();

			if ( this.HasButtonAppearanceHorizontal )
				newLook.ButtonAppearanceHorizontal = (MonoAppearanceBase)this.ButtonAppearanceHorizontal.Clone();

			if ( this.HasButtonAppearanceVertical )
				newLook.ButtonAppearanceVertical = (MonoAppearanceBase)this.ButtonAppearanceVertical.Clone();			

			if ( this.HasThumbAppearance )
				newLook.ThumbAppearance = (MonoAppearanceBase)this.ThumbAppearance.Clone();

			if ( this.HasThumbAppearanceHorizontal )
				newLook.ThumbAppearanceHorizontal = (MonoAppearanceBase)this.ThumbAppearanceHorizontal.Clone();

			if ( this.HasThumbAppearanceVertical )
				newLook.ThumbAppearanceVertical = (MonoAppearanceBase)this.ThumbAppearanceVertical.Clone();			

			if ( this.HasTrackAppearance )
				newLook.TrackAppearance = (MonoAppearanceBase)this.TrackAppearance.Clone();

			if ( this.HasTrackAppearanceHorizontal )
				newLook.TrackAppearanceHorizontal = (MonoAppearanceBase)this.TrackAppearanceHorizontal.Clone();

			if ( this.HasTrackAppearanceVertical )
				newLook.TrackAppearanceVertical = (MonoAppearanceBase)this.TrackAppearanceVertical.Clone();
			
			// Fields are copied directly, so the copy raises no change notifications for these
			// values.
			newLook.showMinMaxButtons = this.showMinMaxButtons;

			// This one goes through the setter, which raises a notification on the copy when the
			// style differs from its default.
			newLook.ScrollBarArrowStyle = this._ScrollBarArrowStyle;

			newLook.minimumThumbWidth = this.minimumThumbWidth;
			newLook.minimumThumbHeight = this.minimumThumbHeight;

			newLook.viewStyle = this.viewStyle;
			// The callbacks are not carried over; the copy starts with none.
			return newLook;
		}

		#endregion // CloneMe


		#region Serialization Methods

		/// <summary>
		/// Programmable interface to the seriliazation infrastructure.  This method
		/// is called when an object graph is being serialized.
		/// </summary>
		/// <param name="info">name/value pairs of serialized properties</param>
		/// <param name="context">target streaming context for this operation</param>
		[SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter=true)]
		protected virtual void GetObjectData( SerializationInfo info, StreamingContext context )
		{
		}
	
		/// <summary>
		/// Called when deserialization of this object has been completed.  This method
		/// performs the necessary operations so that this object can be used.
		/// </summary>
		/// <param name="sender">sender of the deserialization event</param>
		protected virtual void OnDeserialization( object sender )
		{
		}
		#endregion Serialization Methods

		#region IMonoSupportPresets Interface Implementation

		/// <summary>
		/// Returns property names by string, so these must keep matching the public property names
		/// exactly.
		/// </summary>
		string[] IMonoSupportPresets.GetPresetProperties(MonoPresetType PresetType)
		{
			List<string> properties = new List<string>();
			// The type is treated as flags; without the Appearance bit the result is an empty
			// array, never null.
			if ((PresetType & MonoPresetType.Appearance) == MonoPresetType.Appearance)
			{
				properties.Add("Appearance");
				properties.Add("AppearanceHorizontal");
				properties.Add("AppearanceVertical");
				properties.Add("ButtonAppearance");
				properties.Add("ButtonAppearanceHorizontal");
				properties.Add("ButtonAppearanceVertical");
				properties.Add("ThumbAppearance");
				properties.Add("ThumbAppearanceHorizontal");
				properties.Add("ThumbAppearanceVertical");
				properties.Add("TrackAppearance");
				properties.Add("TrackAppearanceHorizontal");
				properties.Add("TrackAppearanceVertical");				
				// The deprecated name is listed, and its setter maps false to Default rather than
				// False.
				properties.Add("MinMaxButtonsVisible");
				properties.Add("ScrollBarArrowStyle");
			}
			return properties.ToArray();
		}

		string IMonoSupportPresets.GetPresetTargetTypeName()
		{
			// Names the target type presets are matched against, so it must stay stable.
			return "ScrollBarLook";
		}

		#endregion IMonoSupportPresets Interface Implementation

		#region GetXXXResolved Methods
		/// <summary>
		/// Gets the resolved value of the ScrollBarArrowStyle property.
		/// </summary>
		/// <param name="owningControl"></param>
		/// <returns></returns>
		public MonoScrollBarArrowStyle GetScrollBarArrowStyleResolved(IMonoUltraControl owningControl)
		{
			// Only a null control is rejected; its ComponentRole is passed on as is.
			if (owningControl == null)
				throw new ArgumentNullException();

			return GetScrollBarArrowStyleResolved(this, owningControl.ComponentRole);
		}

		internal static MonoScrollBarArrowStyle GetScrollBarArrowStyleResolved(MonoScrollBarLook look, MonoComponentRole componentRole)
		{
			return MonoScrollBarArrowStyle.Default;
		}

		/// <summary>
		/// Gets the resolved value of the ShowMinMaxButtons property.
		/// </summary>
		/// <param name="owningControl"></param>
		/// <returns></returns>
		public bool GetShowMinMaxButtonsResolved(IMonoUltraControl owningControl)
		{
			// Only a null control is rejected; its ComponentRole is passed on as is.
			if (owningControl == null)
				throw new ArgumentNullException();

			return GetShowMinMaxButtonsResolved(this, owningControl.ComponentRole);
		}

		internal static bool GetShowMinMaxButtonsResolved(MonoScrollBarLook look, MonoComponentRole componentRole)
		{
		    return true;
		}


		/// <summary>
		/// Gets the resolved value of the MinimumThumbWidth property.
		/// </summary>
		/// <param name="owningControl"></param>
		/// <returns></returns>
		public int GetMinimumThumbWidthResolved(IMonoUltraControl owningControl)
		{
			// Only a null control is rejected; its ComponentRole is passed on as is.
			if (owningControl == null)
				throw new ArgumentNullException();

			return GetMinThumbWidthResolved(this, owningControl.ComponentRole);
		}

		internal static int GetMinThumbWidthResolved(MonoScrollBarLook look, MonoComponentRole componentRole)
		{
			return 0;
		}

		/// <summary>
		/// Gets the resolved value of the MinimumThumbHeight property.
		/// </summary>
		/// <param name="owningControl"></param>
		/// <returns></returns>
		public int GetMinimumThumbHeightResolved(IMonoUltraControl owningControl)
		{
			// Only a null control is rejected; its ComponentRole is passed on as is.
			if (owningControl == null)
				throw new ArgumentNullException();

			return GetMinThumbHeightResolved(this, owningControl.ComponentRole);
		}

		internal static int GetMinThumbHeightResolved(MonoScrollBarLook look, MonoComponentRole componentRole)
		{
			return 0;
		}
		#endregion GetXXXResolved Methods

		#region ScrollBarLookResolvers

		#region ResolveButtonAppearance
		
		/// <summary>
		/// Resolves the button appearance with settings from the ScrollBarLook.
		/// </summary>
		[Obsolete("This method has been deprecated. An additional overload that accepts an UltraScrollbar 'Orientation' should be used instead.", false)]
		public void ResolveButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			// The deprecated overload assumes a vertical bar, so horizontal-only appearances are
			// never used through it.
			this.ResolveButtonAppearance(ref appearance, ref requestedProps, MonoOrientation.Vertical);
		}

		/// <summary>
		/// Resolves the properties of the specified appearance with button appearance settings from the ScrollBarLook.
		/// Properties not attributes from the appearances will
		/// inherit their defaults.
		/// </summary>
		/// <param name="appearance">Appearance to have its properties resolved</param>
		/// <param name="requestedProps">Properties to be resolved for.</param>
		/// <param name="orientation">One of the Orientation values that specifies horizontal or vertical orientation of the scrollbar.</param>
		public void ResolveButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation)
		{
			// Public callers get control-only resolution with no roles, so style settings never
			// take part through this overload.
			this.ResolveButtonAppearance(ref appearance, ref requestedProps, orientation, null, null,
				new ResolutionOrderInfo(MonoResolutionOrder.ControlOnly), false, this.ViewStyle);
		}

		internal void ResolveButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation,
			MonoUIRole buttonRole, MonoUIRole scrollBarRole, 
			ResolutionOrderInfo order, bool wasCallBackUsed, MonoScrollBarViewStyle viewStyle)
		{
		}

		#endregion //ResolveButtonAppearance

		#region ResolveScrollThumbAppearance

		/// <summary>
		/// Resolves the scroll thumb appearance with settings from the ScrollBarLook.
		/// </summary>
		[Obsolete("This method has been deprecated. An additional overload that accepts an UltraScrollbar 'Orientation' should be used instead.", false)]
		public void ResolveScrollThumbAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			// The deprecated overload assumes a vertical bar, so ThumbAppearanceHorizontal is
			// never merged through it.
			this.ResolveScrollThumbAppearance(ref appearance, ref requestedProps, MonoOrientation.Vertical);
		}

		/// <summary>
		/// Resolves the properties of the specified appearance with scroll thumb appearance settings from the ScrollBarLook.
		/// Properties not attributes from the appearances will
		/// inherit their defaults.
		/// </summary>
		/// <param name="appearance">Appearance to have its properties resolved</param>
		/// <param name="requestedProps">Properties to be resolved for.</param>
		/// <param name="orientation">One of the Orientation values that specifies horizontal or vertical orientation of the scrollbar.</param>
		public void ResolveScrollThumbAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation)
		{
			// Control-only order with no roles means only the callback or the look's own thumb
			// appearances are applied, followed by the view style and button steps.
			this.ResolveScrollThumbAppearance(ref appearance, ref requestedProps, orientation, null, null, 
				new ResolutionOrderInfo(MonoResolutionOrder.ControlOnly), this.ViewStyle);
		}

		internal void ResolveScrollThumbAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation,
			MonoUIRole thumbRole, MonoUIRole scrollBarRole, 
			ResolutionOrderInfo order, MonoScrollBarViewStyle viewStyle)
		{
			// Records whether the thumb callback handled the control info, so the button step
			// later knows the look's holders were bypassed.
			bool calledBack = false;

			// Style settings applied before the control info form the base that the control's own
			// settings are merged onto; the order object decides whether this pass runs.
			if (null != thumbRole && order.UseStyleBefore)
				thumbRole.ResolveAppearance(ref appearance, ref requestedProps, MonoRoleState.Normal);
			
			if (order.UseControlInfo)
			{
				// When a thumb callback is set, it replaces the look's own thumb appearances
				// entirely; none of the three holders is merged in that case.
				if (this.ThumbAppearanceCallback != null)
				{
					this.ThumbAppearanceCallback(ref appearance, ref requestedProps);
					calledBack = true;
				}
				else
				{
					// The orientation-specific appearance is merged before the general one, so for
					// any property both set, the value merged first is what reaches the general
					// merge; only the holder matching the orientation is used.
					if (this.HasThumbAppearanceHorizontal && orientation == MonoOrientation.Horizontal)
						this.ThumbAppearanceHorizontal.MergeData(ref appearance, ref requestedProps);
					else if (this.HasThumbAppearanceVertical && orientation == MonoOrientation.Vertical)
						this.ThumbAppearanceVertical.MergeData(ref appearance, ref requestedProps);

					if (this.HasThumbAppearance)
						this.ThumbAppearance.MergeData(ref appearance, ref requestedProps);
				}
			}

			// The after-pass lets the style fill whatever the control settings left unresolved,
			// again only when the order asks for it.
			if (null != thumbRole && order.UseStyleAfter)
				thumbRole.ResolveAppearance(ref appearance, ref requestedProps, MonoRoleState.Normal);

			// The view style step runs after all appearance sources so it sees the already merged
			// data.
			ResolveScrollThumbViewStyle(ref appearance, ref requestedProps, orientation, viewStyle);

			// Thumb resolution falls through into button resolution with no button role, passing
			// whether the callback was used so that step can honor it.
			ResolveButtonAppearance(ref appearance, ref requestedProps, orientation, null, scrollBarRole, order, calledBack, viewStyle);
		}

		internal static void ResolveScrollThumbViewStyle(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps,
			MonoOrientation orientation, MonoScrollBarViewStyle viewStyle)
		{
		}

		internal static void ResolveScrollTrackViewStyle(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps,
			MonoOrientation orientation, MonoScrollBarViewStyle viewStyle)
		{
		}

		internal static void ResolveScrollButtonViewStyle(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps,
			MonoOrientation orientation, MonoScrollBarViewStyle viewStyle )
		{
			//Nothing to do here
		}
		#endregion //ResolveScrollThumbAppearance

		#region ResolveScrollTrackAppearance

		/// <summary>
		/// Resolves the scroll track appearance with settings from the ScrollBarLook.
		/// </summary>
		[Obsolete("This method has been deprecated. An additional overload that accepts an UltraScrollbar 'Orientation' should be used instead.", false)]
		public void ResolveScrollTrackAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			// The deprecated overload assumes a vertical bar.
			this.ResolveScrollTrackAppearance(ref appearance, ref requestedProps, MonoOrientation.Vertical);
		}

		/// <summary>
		/// Resolves the properties of the specified appearance with scroll track appearance settings from the ScrollBarLook.
		/// Properties not attributes from the appearances will
		/// inherit their defaults.
		/// </summary>
		/// <param name="appearance">Appearance to have its properties resolved</param>
		/// <param name="requestedProps">Properties to be resolved for.</param>
		/// <param name="orientation">One of the Orientation values that specifies horizontal or vertical orientation of the scrollbar.</param>
		public void ResolveScrollTrackAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation)
		{
			// Public callers get control-only resolution with no track or scroll bar role.
			this.ResolveScrollTrackAppearance(ref appearance, ref requestedProps, orientation, null, null,
				new ResolutionOrderInfo(MonoResolutionOrder.ControlOnly), this.ViewStyle);
		}

		internal void ResolveScrollTrackAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation,
			MonoUIRole trackRole, MonoUIRole scrollBarRole, 
			ResolutionOrderInfo order, MonoScrollBarViewStyle viewStyle)
		{
		}

		internal void ResolveScrollTrackSectionAppearance(ref MonoAppearanceData appearance, 
			ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation, MonoUIRole trackRole, MonoUIRole scrollBarRole, 
			ResolutionOrderInfo order, MonoUIElementButtonState state)
		{
		}

		private void ResolveDefaultTrackBackColor(ref MonoAppearanceData appearance,
			ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation, MonoUIRole scrollBarRole,
			ResolutionOrderInfo order)
		{
		}

		#endregion //ResolveScrollTrackAppearance

		#region ResolveAppearance

		/// <summary>
		/// Resolves the scroll bar appearance with settings from the ScrollBarLook.
		/// </summary>
		[Obsolete("This method has been deprecated. An additional overload that accepts an UltraScrollbar 'Orientation' should be used instead.", false)]
		public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			// The deprecated overload assumes a vertical bar.
			this.ResolveAppearance(ref appearance, ref requestedProps, MonoOrientation.Vertical);
		}

		/// <summary>
		/// Resolves the properties of the specified appearance with scroll bar appearance settings from the ScrollBarLook.
		/// Properties not attributes from the appearances will
		/// inherit their defaults.
		/// </summary>
		/// <param name="appearance">Appearance to have its properties resolved</param>
		/// <param name="requestedProps">Properties to be resolved for.</param>
		/// <param name="orientation">One of the Orientation values that specifies horizontal or vertical orientation of the scrollbar.</param>
		public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation)
		{
			// No callback is recorded as used and defaults are requested, with the look's current
			// view style.
			this.ResolveAppearance(ref appearance, ref requestedProps, orientation, 
				null, new ResolutionOrderInfo(MonoResolutionOrder.ControlOnly), false, this.ViewStyle, true );
		}

		internal void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoOrientation orientation, 
			MonoUIRole scrollBarRole, ResolutionOrderInfo order, bool wasCallBackUsed, MonoScrollBarViewStyle viewStyle, bool shouldResolveDefaults)
		{		
		}

		#endregion //ResolveAppearance

		#endregion //ScrollBarLookResolvers	

	}
}
