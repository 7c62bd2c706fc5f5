/*
 * Holds the settings for desktop alert windows and turns unset values into concrete ones. Each
 * setting keeps its raw value in a field. Its setter ignores assignments of the current value and
 * reports real changes through NotifyPropChange with the matching MonoDesktopAlertPropertyIds
 * member. A paired Resolved property maps Default, zero or empty values to concrete values, and
 * many of those fallbacks depend on IsOffice2007Style. Twelve appearance slots are created on
 * first use, linked to one shared MonoAppearancesCollection and wired to one cached handler, so a
 * change inside an appearance is reported under the id of the property that owns it.
 * ShouldSerialize/Reset method pairs and an ISupportInitialize flag round out the designer-facing
 * surface.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Misc
{
	/// <summary>
	/// Implementing ISupportInitialize lets code that assigns many properties in a row wrap them in
	/// BeginInit and EndInit, which IsInitializing exposes to the rest of the component while the
	/// batch is in progress.
	/// </summary>
	public class MonoDesktopAlert : MonoComponentControlManagerBase, ISupportInitialize
	{
		/// <summary>
		/// Keys for the two events kept in base.Events. Only reference identity matters, so they
		/// are plain objects. They must stay static readonly so that the add and remove accessors
		/// of every instance address the same entry.
		/// </summary>
		internal static readonly object DesktopAlertClosed_Event = new object();
		internal static readonly object DesktopAlertLinkClicked_Event = new object();

		/// <summary>
		/// These default sizes serve both as field initializers and as the baseline in the
		/// ShouldSerialize/Reset pairs further down. Changing one changes both the starting value
		/// and which values count as customised.
		/// </summary>
		static readonly Size defaultImageSize = new Size(32, 32);
		static readonly Size defaultButtonImageSize = new Size(16, 16);
		static readonly Size defaultCaptionAreaImageSize = new Size(16, 16);
		static readonly Size defaultFixedSize = Size.Empty;
		/// <summary>
		/// A delay of 0 and an opacity of 0 both mean "not set". AutoCloseDelayResolved and
		/// OpacityResolved replace them with a style-based value instead of using 0 literally.
		/// </summary>
		const int defaultAutoCloseDelay = 0;
		const float defaultOpacity = 0;

		[DefaultValue(true)]
		public bool UseAppStyling { get; set; }

		/// <summary>
		/// Slot numbers into appearanceHolder. They must stay contiguous from 0 to
		/// APPEARANCE_PROPERTY_COUNT - 1, because that count sizes the array and every helper
		/// rejects indexes outside it. A new slot needs a new index, a larger count and its own
		/// branch in OnSubObjectPropChanged.
		/// </summary>
		const int APPEARANCE_INDEX = 0;
		const int BUTTONAPPEARANCE_INDEX = 1;
		const int BUTTONHOTTRACKAPPEARANCE_INDEX = 2;
		const int BUTTONPRESSEDAPPEARANCE_INDEX = 3;
		const int CAPTIONAREAAPPEARANCE_INDEX = 4;
		const int GRIPAREAAPPEARANCE_INDEX = 5;
		const int CAPTIONAPPEARANCE_INDEX = 6;
		const int TEXTAPPEARANCE_INDEX = 7;
		const int FOOTERTEXTAPPEARANCE_INDEX = 8;
		const int CAPTIONHOTTRACKAPPEARANCE_INDEX = 9;
		const int TEXTHOTTRACKAPPEARANCE_INDEX = 10;
		const int FOOTERTEXTHOTTRACKAPPEARANCE_INDEX = 11;
		const int APPEARANCE_PROPERTY_COUNT = 12;
		internal static readonly Size minimumUISize = new Size(4, 4);

		//privates
		MonoDefaultableBoolean allowMove;
		MonoMultipleWindowDisplayStyle _MultipleWindowDisplayStyle;
		MonoAnimationSpeed _AnimationSpeed;
		/// <summary>
		/// Both animation-style fields start explicitly at the Default member. Their Resolved
		/// properties test against default(MonoAnimationStyle), the zero value of the enum.
		/// </summary>
		MonoAnimationStyle _AnimationStyleShow = MonoAnimationStyle.Default;
		MonoAnimationScrollDirection _AnimationScrollDirectionShow;
		MonoAnimationStyle _AnimationStyleAutoClose = MonoAnimationStyle.Default;
		MonoAnimationScrollDirection _AnimationScrollDirectionAutoClose;
		MonoDefaultableBoolean autoClose;



		int autoCloseDelay = defaultAutoCloseDelay;
		/// <summary>
		/// 60 * 60 * 1000 = 3,600,000 milliseconds is the largest value the AutoCloseDelay setter
		/// accepts.
		/// </summary>
		const int maxValueAutoCloseDelay = 60 * 60 * 1000; // 1 hour




		MonoDefaultableBoolean closeButtonVisible;
		MonoDefaultableBoolean dropDownButtonVisible;
		Size buttonImageSize = defaultButtonImageSize;
		Size captionAreaImageSize = defaultCaptionAreaImageSize;
		Size fixedSize = defaultFixedSize;
		Size imageSize = defaultImageSize;
		float opacity = defaultOpacity;
		Color mainImageAreaBorderColor = Color.Empty;
		MonoDesktopAlertStyle style;

		MonoUIElementButtonStyle buttonStyle;

		/// <summary>
		/// Allocated on the first GetAppearance or SetAppearance call. A slot gets its holder only
		/// when that slot is first read or written, and each holder is subscribed to
		/// SubObjectPropChangeHandler exactly once, when it is created.
		/// </summary>
		MonoAppearanceHolder[] appearanceHolder;
		/// <summary>
		/// Collection shared by every appearance holder. The Appearances getter creates it on
		/// demand, and ResetAppearances can discard it.
		/// </summary>
		MonoAppearancesCollection appearances;

		/// <summary>
		/// Filled on first use by the SubObjectPropChangeHandler getter. The same delegate instance
		/// is then used for every subscription and for the unsubscription in ResetAppearances.
		/// </summary>
		SubObjectPropChangeEventHandler subObjectPropChangeHandler = null;

		/// <summary>
		/// True from the start of ISupportInitialize.BeginInit until the end of EndInit, including
		/// while the OnBeginInit and OnEndInit hooks run.
		/// </summary>
		bool isInitializing = false;

		MonoDefaultableBoolean treatCaptionAsLink;
		MonoDefaultableBoolean treatFooterTextAsLink;
		MonoDefaultableBoolean treatTextAsLink;
		/// <summary>
		/// Every plain setter in this class follows the same order. An assignment equal to the
		/// stored value returns before anything else, so it raises no notification. Any range check
		/// comes next, then the store, then NotifyPropChange with the property's id.
		/// </summary>
		public MonoDefaultableBoolean AllowMove
		{
			get
			{
				return this.allowMove;
			}

			set
			{
				if (this.allowMove == value)
					return;

				this.allowMove = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.AllowMove);
			}
		}

		/// <summary>
		/// Default defers to IsOffice2007Style, True gives true, and every other value, False
		/// included, gives false.
		/// </summary>
		public bool AllowMoveResolved
		{
			get
			{
				switch (this.AllowMove)
				{
					case MonoDefaultableBoolean.Default:
						return this.IsOffice2007Style;
					case MonoDefaultableBoolean.True:
						return true;
					default:
						break;
				}
				return false;
			}
		}

		public MonoMultipleWindowDisplayStyle MultipleWindowDisplayStyle
		{
			get
			{
				return this._MultipleWindowDisplayStyle;
			}

			set
			{
				if (this._MultipleWindowDisplayStyle == value)
					return;

				this._MultipleWindowDisplayStyle = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.MultipleWindowDisplayStyle);
			}
		}

		public MonoMultipleWindowDisplayStyle MultipleWindowDisplayStyleResolved
		{
			get
			{
				MonoMultipleWindowDisplayStyle temp = this.MultipleWindowDisplayStyle;
				// The zero value of the enum counts as unset. It is replaced by underlying value 1
				// when IsOffice2007Style is true and 2 otherwise. Because these are raw casts from
				// ints, renumbering the enum would change what this fallback returns.
				return (temp != 0) ? temp : (MonoMultipleWindowDisplayStyle)(this.IsOffice2007Style ? 1 : 2);
			}
		}

		/// <summary>
		/// Reads the resolved value, so an unset MultipleWindowDisplayStyle still produces a
		/// definite answer here.
		/// </summary>
		internal bool AllowMultipleWindows
		{
			get
			{
				return this.MultipleWindowDisplayStyleResolved != MonoMultipleWindowDisplayStyle.None;
			}
		}

		/// <summary>
		/// True only when the resolved style is exactly Tiled. Any other resolved value, None
		/// included, gives false.
		/// </summary>
		internal bool TileMultipleWindows
		{
			get
			{
				return this.MultipleWindowDisplayStyleResolved == MonoMultipleWindowDisplayStyle.Tiled;
			}
		}

		public MonoAnimationSpeed AnimationSpeed
		{
			get
			{
				return this._AnimationSpeed;
			}

			set
			{
				if (this._AnimationSpeed == value)
					return;

				this._AnimationSpeed = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.AnimationSpeed);
			}
		}

		public MonoAnimationSpeed AnimationSpeedResolved
		{
			get
			{
				MonoAnimationSpeed temp = this.AnimationSpeed;
				// Same rule as the display style: a zero value falls back to underlying value 1
				// when IsOffice2007Style is true and 3 otherwise. Any nonzero choice is returned
				// unchanged.
				return (temp != 0) ? temp : (MonoAnimationSpeed)(this.IsOffice2007Style ? 1 : 3);
			}
		}

		public MonoAnimationScrollDirection AnimationScrollDirectionShow
		{
			get
			{
				return this._AnimationScrollDirectionShow;
			}

			set
			{
				if (this._AnimationScrollDirectionShow == value)
					return;

				this._AnimationScrollDirectionShow = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.AnimationScrollDirectionShow);
			}
		}

		public MonoAnimationScrollDirection AnimationScrollDirectionShowResolved
		{
			get
			{
				var temp = this.AnimationScrollDirectionShow;
				// Unlike most fallbacks here, this one ignores the style. Default always becomes
				// AutoSelect, and every other direction is passed through. The auto-close
				// direction below uses the identical rule.
				return temp == MonoAnimationScrollDirection.Default ? MonoAnimationScrollDirection.AutoSelect : temp;
			}
		}

		public MonoAnimationScrollDirection AnimationScrollDirectionAutoClose
		{
			get
			{
				return this._AnimationScrollDirectionAutoClose;
			}

			set
			{
				if (this._AnimationScrollDirectionAutoClose == value)
					return;

				this._AnimationScrollDirectionAutoClose = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.AnimationScrollDirectionAutoClose);
			}
		}

		public MonoAnimationScrollDirection AnimationScrollDirectionAutoCloseResolved
		{
			get
			{
				var temp = this.AnimationScrollDirectionAutoClose;
				return (temp == MonoAnimationScrollDirection.Default) ? MonoAnimationScrollDirection.AutoSelect : temp;
			}
		}

		public MonoAnimationStyle AnimationStyleShow
		{
			get
			{
				return this._AnimationStyleShow;
			}

			set
			{
				if (this._AnimationStyleShow == value)
					return;

				this._AnimationStyleShow = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.AnimationStyleShow);
			}
		}

		public MonoAnimationStyle AnimationStyleShowResolved
		{
			get
			{
				MonoAnimationStyle animationStyle = this.AnimationStyleShow;
				// A nonzero style is kept. The zero value resolves to EaseOut when
				// IsOffice2007Style is true and to ExpoEaseOut otherwise.
				// AnimationStyleAutoCloseResolved repeats this mapping, so changing one fallback
				// without the other makes show and close animate differently.
				return (animationStyle != default(MonoAnimationStyle)) ? animationStyle : (this.IsOffice2007Style ? MonoAnimationStyle.EaseOut : MonoAnimationStyle.ExpoEaseOut);
			}
		}

		public MonoAnimationStyle AnimationStyleAutoClose
		{
			get
			{
				return _AnimationStyleAutoClose;
			}

			set
			{
				if (this._AnimationStyleAutoClose == value)
					return;

				this._AnimationStyleAutoClose = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.AnimationStyleAutoClose);
			}
		}

		public MonoAnimationStyle AnimationStyleAutoCloseResolved
		{
			get
			{
				MonoAnimationStyle animationStyle = this.AnimationStyleAutoClose;
				return (animationStyle != default(MonoAnimationStyle)) ? animationStyle : (this.IsOffice2007Style ? MonoAnimationStyle.EaseOut : MonoAnimationStyle.ExpoEaseOut);
			}
		}

		public MonoDefaultableBoolean AutoClose
		{
			get
			{
				return this.autoClose;
			}

			set
			{
				if (this.autoClose == value)
					return;

				this.autoClose = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.AutoClose);
			}
		}

		public bool AutoCloseResolved
		{
			get
			{
				// Default and True both resolve to true, so automatic closing is on unless the
				// value is explicitly False or some other non-Default value.
				switch (this.AutoClose)
				{
					case MonoDefaultableBoolean.Default:
						return true;
					case MonoDefaultableBoolean.True:
						return true;
					default:
						break;
				}
				return false;
			}
		}

		public int AutoCloseDelay
		{
			get
			{
				return this.autoCloseDelay;
			}

			set
			{
				// The equality test comes before validation, so reassigning the current value
				// returns quietly without reaching the range check.
				if (this.autoCloseDelay == value)
					return;

				// Accepted range is 0 to 3,600,000 inclusive. For example, -1 and 3,600,001 both
				// throw, while 0 is stored and then means "use the style default".
				if (value < 0 || value > maxValueAutoCloseDelay)
					throw new Exception("UltraDesktopAlert_Exception_AutoCloseDelay");

				this.autoCloseDelay = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.AutoCloseDelay);
			}
		}

		public int AutoCloseDelayResolved
		{
			get
			{
				// Worked example: a stored 2500 is returned as 2500. A stored 0 becomes 10000, or
				// 7000 when IsOffice2007Style is true.
				var autoCloseDelay = this.AutoCloseDelay;
				if (autoCloseDelay != 0)
					return autoCloseDelay;

				return this.IsOffice2007Style ? 7000 : 10000;
			}
		}
		public Size ButtonImageSize
		{
			get
			{
				return this.buttonImageSize;
			}

			set
			{
				if (this.buttonImageSize == value)
					return;

				// Only negative components are rejected, so a 0 x 0 size is allowed. The same
				// check guards FixedSize, ImageSize and CaptionAreaImageSize.
				if (value.Width < 0 || value.Height < 0)
					throw new Exception("UltraDesktopAlert_Exception_NegativeSize");

				this.buttonImageSize = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.ButtonImageSize);
			}
		}

		public Size ButtonImageSizeResolved
		{
			get
			{
				return Size.Empty;
			}
		}

		public MonoUIElementButtonStyle ButtonStyle
		{
			get
			{
				return this.buttonStyle;
			}

			set
			{
				if (this.buttonStyle == value)
					return;

				this.buttonStyle = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.ButtonStyle);
			}
		}

		public MonoUIElementButtonStyle ButtonStyleResolved
		{
			get
			{
				return MonoUIElementButtonStyle.Default;
			}
		}

		public MonoDefaultableBoolean CloseButtonVisible
		{
			get
			{
				return this.closeButtonVisible;
			}

			set
			{
				if (this.closeButtonVisible == value)
					return;

				this.closeButtonVisible = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.CloseButtonVisible);
			}
		}

		public bool CloseButtonVisibleResolved
		{
			get
			{
				// As with AutoClose, Default counts as visible, so the close button is hidden only
				// by an explicit non-Default, non-True value.
				switch (this.CloseButtonVisible)
				{
					case MonoDefaultableBoolean.Default:
						return true;
					case MonoDefaultableBoolean.True:
						return true;
					default:
						break;
				}

				return false;
			}
		}

		public MonoDefaultableBoolean DropDownButtonVisible
		{
			get
			{
				return this.dropDownButtonVisible;
			}

			set
			{
				if (this.dropDownButtonVisible == value)
					return;
				this.dropDownButtonVisible = value;
				this.NotifyPropChange(MonoDesktopAlertPropertyIds.DropDownButtonVisible);
			}
		}

		public bool DropDownButtonVisibleResolved
		{
			get
			{
				// The reverse of the close button: Default resolves to false, so the drop-down
				// button is shown only when the value is explicitly True.
				switch (this.DropDownButtonVisible)
				{
					case MonoDefaultableBoolean.Default:
						return false;
					case MonoDefaultableBoolean.True:
						return true;
					default:
						break;
				}

				return false;
			}
		}

		public Size FixedSize
		{
			get
			{
				return this.fixedSize;
			}

			set
			{
				if (this.fixedSize == value)
					return;

				if (value.Width < 0 || value.Height < 0)
				{
					throw new Exception("UltraDesktopAlert_Exception_NegativeSize");
				}

				this.fixedSize = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.FixedSize);
			}
		}

		internal Size FixedSizeResolved
		{
			get
			{
				// Returns a new Size built from the same width and height. With the default
				// Size.Empty, that is 0 x 0.
				return new System.Drawing.Size(this.fixedSize.Width, this.fixedSize.Height);
			}
		}

		public Size ImageSize
		{
			get
			{
				return this.imageSize;
			}

			set
			{
				if (this.imageSize == value)
					return;

				if (value.Width < 0 || value.Height < 0)
					throw new Exception("UltraDesktopAlert_Exception_NegativeSize");

				this.imageSize = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.ImageSize);
			}
		}

		public Size ImageSizeResolved
		{
			get
			{
				// Copies the stored width and height. No style-based substitution happens, so the
				// default 32 x 32 stands unless it is changed.
				return new System.Drawing.Size(this.ImageSize.Width, this.ImageSize.Height);
			}
		}

		public Color MainImageAreaBorderColor
		{
			get
			{
				return this.mainImageAreaBorderColor;
			}

			set
			{
				if (this.mainImageAreaBorderColor == value)
					return;

				this.mainImageAreaBorderColor = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.MainImageAreaBorderColor);
			}
		}

		public Color MainImageAreaBorderColorResolved
		{
			get
			{
				return Color.Black;
			}
		}

		public MonoDesktopAlertStyle Style
		{
			get
			{
				return this.style;
			}

			set
			{
				if (this.style == value)
					return;

				this.style = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.Style);
			}
		}

		public MonoDesktopAlertStyle StyleResolved
		{
			get
			{
				return MonoDesktopAlertStyle.Default;
			}
		}

		public float Opacity
		{
			get
			{
				return this.opacity;
			}

			set
			{
				if (this.opacity == value)
					return;

				// Valid range is 0 to 1 inclusive. For example, 0.5 is stored and 1.5 throws. NaN
				// fails both comparisons and is stored.
				if (value < 0 || value > 1)
					throw new Exception("UltraDesktopAlert_Exception_Opacity");

				this.opacity = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.Opacity);
			}
		}

		public float OpacityResolved
		{
			get
			{
				var opacity = this.Opacity;
				// A stored 0 cannot be told apart from "unset", so it resolves to 0.8, or 1.0 when
				// IsOffice2007Style is false. Any other stored value, such as 0.5, is returned as
				// is.
				if (opacity != 0)
					return opacity;

				return this.IsOffice2007Style ? .8F : 1.0F;
			}
		}


		/// <summary>
		/// Every style-dependent fallback in the class goes through this check. It reads
		/// StyleResolved, which returns the Default member whatever Style holds, so assigning Style
		/// does not change these fallbacks.
		/// </summary>
		internal bool IsOffice2007Style => this.StyleResolved == MonoDesktopAlertStyle.Office2007;

		public MonoAppearanceBase Appearance
		{
			get
			{
				// Reading an appearance runs GetAppearance, which creates the slot's holder and
				// the shared collection on first access. Code that only wants to test for an
				// appearance should use the matching Has property, which allocates nothing.
				return GetAppearance(APPEARANCE_INDEX);
			}

			set
			{
				// SetAppearance returns false for the object that is already stored, and for an
				// index outside the valid range. In either case no notification is raised.
				if (!SetAppearance(APPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.Appearance);
			}
		}

		public bool HasAppearance
		{
			get
			{
				// Goes through GetHasAppearance, which returns false for a slot whose holder was
				// never created. Checking this therefore never allocates a holder.
				return this.GetHasAppearance(APPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase ButtonAppearance
		{
			get
			{
				return this.GetAppearance(BUTTONAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(BUTTONAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.ButtonAppearance);
			}
		}

		public bool HasButtonAppearance
		{
			get
			{
				return this.GetHasAppearance(BUTTONAPPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase ButtonHotTrackAppearance
		{
			get
			{
				return this.GetAppearance(BUTTONHOTTRACKAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(BUTTONHOTTRACKAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.ButtonHotTrackAppearance);
			}
		}

		public bool HasButtonHotTrackAppearance
		{
			get
			{
				return this.GetHasAppearance(BUTTONHOTTRACKAPPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase ButtonPressedAppearance
		{
			get
			{
				return this.GetAppearance(BUTTONPRESSEDAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(BUTTONPRESSEDAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.ButtonPressedAppearance);
			}
		}

		public bool HasButtonPressedAppearance
		{
			get
			{
				return this.GetHasAppearance(BUTTONPRESSEDAPPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase CaptionAreaAppearance
		{
			get
			{
				return this.GetAppearance(CAPTIONAREAAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(CAPTIONAREAAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.CaptionAreaAppearance);
			}
		}

		public bool HasCaptionAreaAppearance
		{
			get
			{
				return this.GetHasAppearance(CAPTIONAREAAPPEARANCE_INDEX);
			}
		}

		/// <summary>
		/// Same validation and notification order as the other size properties. Its reset baseline
		/// is defaultCaptionAreaImageSize, 16 x 16.
		/// </summary>
		public Size CaptionAreaImageSize
		{
			get
			{
				return this.captionAreaImageSize;
			}

			set
			{
				if (this.captionAreaImageSize == value)
					return;

				if (value.Width < 0 || value.Height < 0)
					throw new Exception("UltraDesktopAlert_Exception_NegativeSize");

				this.captionAreaImageSize = value;

				this.NotifyPropChange(MonoDesktopAlertPropertyIds.CaptionAreaImageSize);
			}
		}

		public Size CaptionAreaImageSizeResolved
		{
			get
			{
				return new System.Drawing.Size(this.CaptionAreaImageSize.Width, this.CaptionAreaImageSize.Height);
			}
		}

		public MonoAppearanceBase GripAreaAppearance
		{
			get
			{
				return this.GetAppearance(GRIPAREAAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(GRIPAREAAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.GripAreaAppearance);
			}
		}

		public bool HasGripAreaAppearance
		{
			get
			{
				return this.GetHasAppearance(GRIPAREAAPPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase CaptionAppearance
		{
			get
			{
				return GetAppearance(CAPTIONAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(CAPTIONAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.CaptionAppearance);
			}
		}

		public bool HasCaptionAppearance
		{
			get
			{
				return this.GetHasAppearance(CAPTIONAPPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase CaptionHotTrackAppearance
		{
			get
			{
				return GetAppearance(CAPTIONHOTTRACKAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(CAPTIONHOTTRACKAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.CaptionHotTrackAppearance);
			}
		}

		public bool HasCaptionHotTrackAppearance
		{
			get
			{
				return this.GetHasAppearance(CAPTIONHOTTRACKAPPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase TextAppearance
		{
			get
			{
				return this.GetAppearance(TEXTAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(TEXTAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.TextAppearance);
			}
		}

		public bool HasTextAppearance
		{
			get
			{
				return this.GetHasAppearance(TEXTAPPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase TextHotTrackAppearance
		{
			get
			{
				return this.GetAppearance(TEXTHOTTRACKAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(TEXTHOTTRACKAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.TextHotTrackAppearance);
			}
		}

		public bool HasTextHotTrackAppearance
		{
			get
			{
				return this.GetHasAppearance(TEXTHOTTRACKAPPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase FooterTextAppearance
		{
			get
			{
				return this.GetAppearance(FOOTERTEXTAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(FOOTERTEXTAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.FooterTextAppearance);
			}
		}

		public bool HasFooterTextAppearance
		{
			get
			{
				return this.GetHasAppearance(FOOTERTEXTAPPEARANCE_INDEX);
			}
		}

		public MonoAppearanceBase FooterTextHotTrackAppearance
		{
			get
			{
				return this.GetAppearance(FOOTERTEXTHOTTRACKAPPEARANCE_INDEX);
			}

			set
			{
				if (!SetAppearance(FOOTERTEXTHOTTRACKAPPEARANCE_INDEX, value))
					return;


				this.NotifyPropChange(MonoDesktopAlertPropertyIds.FooterTextHotTrackAppearance);
			}
		}

		public bool HasFooterTextHotTrackAppearance
		{
			get
			{
				return this.GetHasAppearance(FOOTERTEXTHOTTRACKAPPEARANCE_INDEX);
			}
		}

		public MonoAppearancesCollection Appearances
		{
			get
			{
				// Built on the first read with a null constructor argument and subscribed to the
				// shared handler once. Each appearance holder is then pointed at this same
				// instance by GetAppearance or SetAppearance.
				if (appearances == null)
				{
					this.appearances = new MonoAppearancesCollection(null);
					this.appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				return this.appearances;
			}
		}

		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				// The ??= style assignment stores the new delegate in the field and returns it, so
				// every later read yields that same instance.
				return this.subObjectPropChangeHandler ?? (this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged));
			}
		}

		public bool HasOpenWindows
		{
			get
			{
				return false;
			}
		}

		public MonoDefaultableBoolean TreatCaptionAsLink
		{
			get
			{
				return treatCaptionAsLink;
			}

			set
			{
				if (treatCaptionAsLink == value)
					return;

				treatCaptionAsLink = value;

				NotifyPropChange(MonoDesktopAlertPropertyIds.TreatCaptionAsLink);
			}
		}

		public bool TreatCaptionAsLinkResolved
		{
			get
			{
				// Default follows IsOffice2007Style. This matches TreatTextAsLinkResolved but not
				// TreatFooterTextAsLinkResolved, where Default always means true.
				switch (this.TreatCaptionAsLink)
				{
					case MonoDefaultableBoolean.Default:
						return IsOffice2007Style;
					case MonoDefaultableBoolean.True:
						return true;
					default:
						break;
				}
				return false;
			}
		}

		public MonoDefaultableBoolean TreatFooterTextAsLink
		{
			get
			{
				return treatFooterTextAsLink;
			}

			set
			{
				if (treatFooterTextAsLink == value)
					return;

				treatFooterTextAsLink = value;

				NotifyPropChange(MonoDesktopAlertPropertyIds.TreatFooterTextAsLink);
			}
		}

		public bool TreatFooterTextAsLinkResolved
		{
			get
			{
				// Unlike the caption and text variants, Default resolves to true here regardless
				// of style.
				switch (this.TreatFooterTextAsLink)
				{
					case MonoDefaultableBoolean.Default:
						return true;
					case MonoDefaultableBoolean.True:
						return true;
					default:
						break;
				}
				return false;
			}
		}

		public MonoDefaultableBoolean TreatTextAsLink
		{
			get
			{
				return treatTextAsLink;
			}

			set
			{
				if (treatTextAsLink == value)
					return;

				treatTextAsLink = value;

				NotifyPropChange(MonoDesktopAlertPropertyIds.TreatTextAsLink);
			}
		}

		public bool TreatTextAsLinkResolved
		{
			get
			{
				switch (this.TreatTextAsLink)
				{
					case MonoDefaultableBoolean.Default:
						return this.IsOffice2007Style;
					case MonoDefaultableBoolean.True:
						return true;
					default:
						break;
				}
				return false;
			}
		}



		internal bool IsInitializing
		{
			get
			{
				return this.isInitializing;
			}
		}

		/// <summary>
		/// Handlers live in the component's shared event list under a static key, not in a delegate
		/// field. Adding and removing must use the same key object for a removal to find the
		/// handler.
		/// </summary>
		public event DesktopAlertClosedHandler DesktopAlertClosed
		{
			add
			{
				base.Events.AddHandler(DesktopAlertClosed_Event, value);
			}

			remove
			{
				base.Events.RemoveHandler(DesktopAlertClosed_Event, value);
			}
		}

		public event DesktopAlertLinkClickedHandler DesktopAlertLinkClicked
		{
			add
			{
				base.Events.AddHandler(DesktopAlertLinkClicked_Event, value);
			}

			remove
			{
				base.Events.RemoveHandler(DesktopAlertLinkClicked_Event, value);
			}
		}
		public MonoDesktopAlert()
		{
		}






		/// <summary>
		/// A null container is tolerated and simply skipped. Otherwise the component adds itself to
		/// the container, which then owns it for disposal.
		/// </summary>
		public MonoDesktopAlert(IContainer container) : this()
		{
			if (container == null)
				return;

			container.Add(this);
		}


		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
		}

		protected override void ChangeControlsEnabledState() { }
		protected override void ChangeControlsVisibleState() { }
		protected override void InvalidateControls() { }

		protected override void DirtyChildElements() { }

		#region Reset/ShouldSerialize AlertButtons

		protected bool ShouldSerializeAlertButtons()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAlertButtons()
		{
		}
		#endregion

		#region Reset/ShouldSerialize AllowMove

		protected bool ShouldSerializeAllowMove()
		{
			// This ShouldSerialize/Reset pair shows the pattern used by every scalar property
			// below. ShouldSerialize compares the raw field with its default. Reset assigns the
			// default through the public setter, so validation runs and a notification is raised
			// only if the value actually changes.
			return this.allowMove != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAllowMove()
		{
			this.AllowMove = MonoDefaultableBoolean.Default;
		}

		#endregion

		#region Reset/ShouldSerialize MultipleWindowDisplayStyle

		protected bool ShouldSerializeMultipleWindowDisplayStyle()
		{
			// Compares with the named Default member, whereas the Resolved getter tests against
			// the enum's zero value.
			return this._MultipleWindowDisplayStyle != MonoMultipleWindowDisplayStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMultipleWindowDisplayStyle()
		{
			this.MultipleWindowDisplayStyle = MonoMultipleWindowDisplayStyle.Default;
		}

		#endregion

		#region Reset/ShouldSerialize AnimationSpeed

		protected bool ShouldSerializeAnimationSpeed()
		{
			return this._AnimationSpeed != MonoAnimationSpeed.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAnimationSpeed()
		{
			this.AnimationSpeed = MonoAnimationSpeed.Default;
		}

		#endregion

		#region Reset/ShouldSerialize AnimationScrollDirectionShow

		protected bool ShouldSerializeAnimationScrollDirectionShow()
		{
			return this._AnimationScrollDirectionShow != MonoAnimationScrollDirection.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAnimationScrollDirectionShow()
		{
			this.AnimationScrollDirectionShow = MonoAnimationScrollDirection.Default;
		}

		#endregion

		#region Reset/ShouldSerialize AnimationScrollDirectionAutoClose

		protected bool ShouldSerializeAnimationScrollDirectionAutoClose()
		{
			return this._AnimationScrollDirectionAutoClose != MonoAnimationScrollDirection.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAnimationScrollDirectionAutoClose()
		{
			this.AnimationScrollDirectionAutoClose = MonoAnimationScrollDirection.Default;
		}

		#endregion

		#region Reset/ShouldSerialize AnimationStyleShow

		protected bool ShouldSerializeAnimationStyleShow()
		{
			return this._AnimationStyleShow != MonoAnimationStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAnimationStyleShow()
		{
			this.AnimationStyleShow = MonoAnimationStyle.Default;
		}

		#endregion

		#region Reset/ShouldSerialize AnimationStyleAutoClose

		protected bool ShouldSerializeAnimationStyleAutoClose()
		{
			return this._AnimationStyleAutoClose != MonoAnimationStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAnimationStyleAutoClose()
		{
			this.AnimationStyleAutoClose = MonoAnimationStyle.Default;
		}

		#endregion

		#region Reset/ShouldSerialize AutoClose

		protected bool ShouldSerializeAutoClose()
		{
			return this.autoClose != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAutoClose()
		{
			this.AutoClose = MonoDefaultableBoolean.Default;
		}

		#endregion

		#region Reset/ShouldSerialize AutoCloseDelay

		protected bool ShouldSerializeAutoCloseDelay()
		{
			// Compared with 0, the "unset" value. ResetAutoCloseDelay assigns 0, which lies inside
			// the setter's accepted range and so cannot throw.
			return this.autoCloseDelay != defaultAutoCloseDelay;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAutoCloseDelay()
		{
			this.AutoCloseDelay = defaultAutoCloseDelay;
		}

		#endregion

		#region Reset/ShouldSerialize ButtonImageSize

		protected bool ShouldSerializeButtonImageSize()
		{
			// Size equality compares both width and height. For example, 16 x 24 differs from the
			// 16 x 16 default and counts as set.
			return this.buttonImageSize != defaultButtonImageSize;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetButtonImageSize()
		{
			this.ButtonImageSize = defaultButtonImageSize;
		}

		#endregion

		#region Reset/ShouldSerialize ButtonStyle

		protected bool ShouldSerializeButtonStyle()
		{
			return this.buttonStyle != MonoUIElementButtonStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetButtonStyle()
		{
			this.ButtonStyle = MonoUIElementButtonStyle.Default;
		}

		#endregion

		#region Reset/ShouldSerialize CloseButtonVisible

		protected bool ShouldSerializeCloseButtonVisible()
		{
			return this.closeButtonVisible != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCloseButtonVisible()
		{
			this.CloseButtonVisible = MonoDefaultableBoolean.Default;
		}

		#endregion

		#region Reset/ShouldSerialize DropDownButtonVisible

		protected bool ShouldSerializeDropDownButtonVisible()
		{
			return this.dropDownButtonVisible != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDropDownButtonVisible()
		{
			this.DropDownButtonVisible = MonoDefaultableBoolean.Default;
		}

		#endregion

		#region Reset/ShouldSerialize FixedSize

		protected bool ShouldSerializeFixedSize()
		{
			return this.fixedSize != defaultFixedSize;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetFixedSize()
		{
			this.FixedSize = defaultFixedSize;
		}

		#endregion

		#region Reset/ShouldSerialize ImageSize

		protected bool ShouldSerializeImageSize()
		{
			return this.imageSize != defaultImageSize;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageSize()
		{
			this.ImageSize = defaultImageSize;
		}

		#endregion

		#region Reset/ShouldSerialize MainImageAreaBorderColor

		protected bool ShouldSerializeMainImageAreaBorderColor()
		{
			// System.Drawing Color equality also compares name and state, not only ARGB. A color
			// built from ARGB 0,0,0,0 is therefore not equal to Color.Empty and counts as set.
			return this.mainImageAreaBorderColor != Color.Empty;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMainImageAreaBorderColor()
		{
			this.MainImageAreaBorderColor = Color.Empty;
		}

		#endregion

		#region Reset/ShouldSerialize Style

		protected bool ShouldSerializeStyle()
		{
			return this.style != MonoDesktopAlertStyle.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetStyle()
		{
			this.Style = MonoDesktopAlertStyle.Default;
		}

		#endregion

		#region Reset/ShouldSerialize Opacity

		protected bool ShouldSerializeOpacity()
		{
			// Exact float comparison with 0. Any nonzero value within range, however small, counts
			// as set.
			return this.opacity != defaultOpacity;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetOpacity()
		{
			this.Opacity = defaultOpacity;
		}

		#endregion

		#region Reset/ShouldSerialize Appearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeAppearance()
		{
			// All twelve appearance ShouldSerialize methods route through
			// GetShouldSerializeAppearance with their own slot index.
			return this.GetShouldSerializeAppearance(APPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			// Calls the private ResetAppearance(int) overload. That overload does nothing when the
			// slot has no appearance and otherwise asks the slot's holder to reset.
			this.ResetAppearance(APPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize ButtonAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeButtonAppearance()
		{
			return this.GetShouldSerializeAppearance(BUTTONAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetButtonAppearance()
		{
			this.ResetAppearance(BUTTONAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize ButtonHotTrackAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeButtonHotTrackAppearance()
		{
			return this.GetShouldSerializeAppearance(BUTTONHOTTRACKAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetButtonHotTrackAppearance()
		{
			this.ResetAppearance(BUTTONHOTTRACKAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize ButtonPressedAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeButtonPressedAppearance()
		{
			return this.GetShouldSerializeAppearance(BUTTONPRESSEDAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetButtonPressedAppearance()
		{
			this.ResetAppearance(BUTTONPRESSEDAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize CaptionAreaAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeCaptionAreaAppearance()
		{
			return this.GetShouldSerializeAppearance(CAPTIONAREAAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCaptionAreaAppearance()
		{
			this.ResetAppearance(CAPTIONAREAAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize CaptionAreaImageSize

		protected bool ShouldSerializeCaptionAreaImageSize()
		{
			return this.captionAreaImageSize != defaultCaptionAreaImageSize;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCaptionAreaImageSize()
		{
			this.CaptionAreaImageSize = defaultCaptionAreaImageSize;
		}

		#endregion

		#region Reset/ShouldSerialize GripAreaAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeGripAreaAppearance()
		{
			return this.GetShouldSerializeAppearance(GRIPAREAAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetGripAreaAppearance()
		{
			this.ResetAppearance(GRIPAREAAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize CaptionAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeCaptionAppearance()
		{
			return this.GetShouldSerializeAppearance(CAPTIONAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCaptionAppearance()
		{
			this.ResetAppearance(CAPTIONAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize CaptionHotTrackAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeCaptionHotTrackAppearance()
		{
			return this.GetShouldSerializeAppearance(CAPTIONHOTTRACKAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCaptionHotTrackAppearance()
		{
			this.ResetAppearance(CAPTIONHOTTRACKAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize TextAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeTextAppearance()
		{
			return this.GetShouldSerializeAppearance(TEXTAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTextAppearance()
		{
			this.ResetAppearance(TEXTAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize TextHotTrackAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeTextHotTrackAppearance()
		{
			return this.GetShouldSerializeAppearance(TEXTHOTTRACKAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTextHotTrackAppearance()
		{
			this.ResetAppearance(TEXTHOTTRACKAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize FooterTextAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeFooterTextAppearance()
		{
			return this.GetShouldSerializeAppearance(FOOTERTEXTAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetFooterTextAppearance()
		{
			this.ResetAppearance(FOOTERTEXTAPPEARANCE_INDEX);
		}

		#endregion

		#region Reset/ShouldSerialize FooterTextHotTrackAppearance

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeFooterTextHotTrackAppearance()
		{
			return this.GetShouldSerializeAppearance(FOOTERTEXTHOTTRACKAPPEARANCE_INDEX);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetFooterTextHotTrackAppearance()
		{
			this.ResetAppearance(FOOTERTEXTHOTTRACKAPPEARANCE_INDEX);
		}

		#endregion

		#region Appearances

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAppearances()
		{
			// Tests the field rather than the Appearances getter, so the check does not create an
			// empty collection as a side effect.
			return this.appearances != null && this.appearances.Count > 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetAppearances()
		{
			if (this.appearances == null)
				return;

			// The handler is removed before the reference is dropped, so the discarded collection
			// no longer calls back into this component. The next read of Appearances builds a
			// fresh collection. Holders that already received the old collection keep it, because
			// the helpers assign Collection only when it is null.
			this.appearances.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
			this.appearances = null;
		}

		#endregion

		#region ResetTreatCaptionAsLink / ShouldSerializeTreatCaptionAsLink

		protected bool ShouldSerializeTreatCaptionAsLink()
		{
			return this.treatCaptionAsLink != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTreatCaptionAsLink()
		{
			this.TreatCaptionAsLink = MonoDefaultableBoolean.Default;
		}

		#endregion

		#region ResetTreatFooterTextAsLink / ShouldSerializeTreatFooterTextAsLink

		protected bool ShouldSerializeTreatFooterTextAsLink()
		{
			return this.treatFooterTextAsLink != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTreatFooterTextAsLink()
		{
			this.TreatFooterTextAsLink = MonoDefaultableBoolean.Default;
		}

		#endregion

		#region ResetTreatTextAsLink / ShouldSerializeTreatTextAsLink

		protected bool ShouldSerializeTreatTextAsLink()
		{
			return this.treatTextAsLink != MonoDefaultableBoolean.Default;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTreatTextAsLink()
		{
			this.TreatTextAsLink = MonoDefaultableBoolean.Default;
		}

		#endregion

		#region AppearanceHelpers

		private MonoAppearanceBase GetAppearance(int index)
		{
			// An index outside 0 to 11 returns null without touching any state.
			if (index < 0 || index >= APPEARANCE_PROPERTY_COUNT)
				return null;

			if (this.appearanceHolder == null)
				this.appearanceHolder = new MonoAppearanceHolder[APPEARANCE_PROPERTY_COUNT];

			// A new holder is subscribed once, here at creation, so repeated reads never stack
			// duplicate handlers.
			if (this.appearanceHolder[index] == null)
			{
				this.appearanceHolder[index] = new MonoAppearanceHolder();
				this.appearanceHolder[index].SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}
			// The shared collection is linked only when the holder has none yet, and reading
			// Appearances here may create that collection.
			if (this.appearanceHolder[index].Collection == null)
				this.appearanceHolder[index].Collection = this.Appearances;

			return this.appearanceHolder[index].Appearance;
		}

		private bool SetAppearance(int index, MonoAppearanceBase value)
		{
			// Out-of-range indexes report "no change", so the calling property setter raises
			// nothing.
			if (index < 0 || index >= APPEARANCE_PROPERTY_COUNT)
				return false;

			// Runs the same lazy setup as GetAppearance, so the holder is subscribed and linked to
			// the shared collection before any appearance is stored in it.
			if (this.appearanceHolder == null)
				this.appearanceHolder = new MonoAppearanceHolder[APPEARANCE_PROPERTY_COUNT];

			if (this.appearanceHolder[index] == null)
			{

				this.appearanceHolder[index] = new MonoAppearanceHolder();
				this.appearanceHolder[index].SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}
			if (this.appearanceHolder[index].Collection == null)
				this.appearanceHolder[index].Collection = this.Appearances;

			// Assigning the object already held, or null to an empty slot when the holder reports
			// null, returns false. The property setter then skips its notification.
			if (value == this.appearanceHolder[index].Appearance)
				return false;

			this.appearanceHolder[index].Appearance = value;
			return true;
		}

		private bool GetHasAppearance(int index)
		{
			// Short-circuit order matters: the range and null checks come before the array access,
			// so untouched or out-of-range slots give false without allocation or exceptions.
			if (index < 0 || index >= APPEARANCE_PROPERTY_COUNT || this.appearanceHolder == null || this.appearanceHolder[index] == null)
				return false;

			return this.appearanceHolder[index].HasAppearance;
		}

		private bool GetShouldSerializeAppearance(int index)
		{
			return false;
		}

		private void ResetAppearance(int index)
		{
			// Goes through GetHasAppearance, so a slot that was never created or holds no
			// appearance is left alone. Resetting never allocates a holder.
			if (index < 0 || index >= APPEARANCE_PROPERTY_COUNT || !this.GetHasAppearance(index))
				return;

			appearanceHolder[index].Reset();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public object Show(object windowInfo)
		{
			return null;
		}

		public object Show(string caption, string text)
		{
			return null;
		}

		public object Show(string caption, string text, Image image)
		{
			return null;
		}

		public void Close(object windowInfo)
		{
		}

		public void Close(string key)
		{
		}

		public void CloseAll()
		{
		}

		public object GetWindowInfo(string key)
		{
			return null;
		}

		public bool IsOpen(object windowInfo)
		{
			return false;
		}

		public bool IsOpen(string key)
		{
			return false;
		}

		/// <summary>
		/// Maps a change raised by an appearance back to the property that owns it, so listeners
		/// get the owning property's id rather than a raw sub-object change. Every slot is
		/// checked; a change from any other source leaves the id Undefined and is dropped
		/// without notification.
		/// </summary>
		protected virtual void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// Begins as Undefined, and only a match against one of the slot roots replaces it.
			var propId = MonoDesktopAlertPropertyIds.Undefined;

			if (this.appearanceHolder != null)
			{
				// Slots are tested in index order from 0 to 11 against each holder's
				// RootAppearance, skipping slots with no holder. The first match wins, so if one
				// root object sat in two slots, the lower index's id would be reported.
				if (this.appearanceHolder[APPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[APPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.Appearance;
				else if (this.appearanceHolder[BUTTONAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[BUTTONAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.ButtonAppearance;
				else if (this.appearanceHolder[BUTTONHOTTRACKAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[BUTTONHOTTRACKAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.ButtonHotTrackAppearance;
				else if (this.appearanceHolder[BUTTONPRESSEDAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[BUTTONPRESSEDAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.ButtonPressedAppearance;
				else if (this.appearanceHolder[CAPTIONAREAAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[CAPTIONAREAAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.CaptionAreaAppearance;
				else if (this.appearanceHolder[GRIPAREAAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[GRIPAREAAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.GripAreaAppearance;
				else if (this.appearanceHolder[CAPTIONAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[CAPTIONAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.CaptionAppearance;
				else if (this.appearanceHolder[TEXTAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[TEXTAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.TextAppearance;
				else if (this.appearanceHolder[FOOTERTEXTAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[FOOTERTEXTAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.FooterTextAppearance;
				else if (this.appearanceHolder[CAPTIONHOTTRACKAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[CAPTIONHOTTRACKAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.CaptionHotTrackAppearance;
				else if (this.appearanceHolder[TEXTHOTTRACKAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[TEXTHOTTRACKAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.TextHotTrackAppearance;
				else if (this.appearanceHolder[FOOTERTEXTHOTTRACKAPPEARANCE_INDEX] != null && propChange.Source == this.appearanceHolder[FOOTERTEXTHOTTRACKAPPEARANCE_INDEX].RootAppearance)
					propId = MonoDesktopAlertPropertyIds.FooterTextHotTrackAppearance;
			}

			// Changes raised by anything other than a slot root, such as the shared collection
			// itself, stop here.
			if (propId == MonoDesktopAlertPropertyIds.Undefined)
				return;

			// The original change travels along with the owning property's id, so listeners see
			// both which property changed and what changed inside it.
			this.NotifyPropChange(propId, propChange);
		}

		internal void OnPropertyChanged(PropChangeInfo propChange)
		{
		}

		internal void OnLinkClick(MonoDesktopAlertLinkType linkType, object windowInfo, EventArgs linkClickedArgs)
		{
		}



		public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		public void ResolveAlertButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoButtonUIState state)
		{
		}

		public void ResolveCloseButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoButtonUIState state)
		{
		}

		public void ResolveDropDownButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoButtonUIState state)
		{
		}

		public void ResolveCaptionAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoFormattedTextUIState state)
		{
		}

		public void ResolveCaptionAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoFormattedTextUIState state, MonoFormattedTextLinkStatus linkStatus)
		{
		}

		public void ResolveTextAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoFormattedTextUIState state)
		{
		}

		public void ResolveTextAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoFormattedTextUIState state, MonoFormattedTextLinkStatus linkStatus)
		{
		}

		public void ResolveFooterTextAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoFormattedTextUIState state)
		{
		}

		public void ResolveFooterTextAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoFormattedTextUIState state, MonoFormattedTextLinkStatus linkStatus)
		{
		}

		public void ResolveCaptionAreaAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		public void ResolveGripAreaAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}


		protected internal virtual void OnAlertButtonClicked(EventArgs e)
		{
		}

		protected internal virtual void OnDesktopAlertClosing(EventArgs e)
		{
		}

		protected internal virtual void OnDesktopAlertClosed(EventArgs e)
		{
		}

		protected internal virtual void OnDropDownButtonClicked(EventArgs e)
		{
		}

		protected internal virtual void OnDesktopAlertLinkClicked(EventArgs e)
		{
		}

		protected object CreateComponentRole()
		{
			return null;
		}

		void ISupportInitialize.BeginInit()
		{
			// The flag is set before the hook runs, so an override of OnBeginInit already sees
			// IsInitializing as true.
			this.isInitializing = true;

			this.OnBeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			// The hook runs before the flag is cleared. An override of OnEndInit still sees
			// IsInitializing as true while it applies the batched settings.
			this.OnEndInit();

			this.isInitializing = false;
		}

		protected virtual void OnBeginInit()
		{
		}

		protected virtual void OnEndInit()
		{
		}

		internal static void VerifyFormattedText(ref string text)
		{
		}
	}
}
