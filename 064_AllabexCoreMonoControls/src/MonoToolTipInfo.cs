using Allabex.Core.MonoControls.Shared;
using System;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Объект, определяющий параметры подсказки.
    /// </summary>
    [TypeConverter(typeof(MonoToolTipInfo.MonoToolTipInfoConverter))]
    public class MonoToolTipInfo : SubObjectBase
    {
        #region Private Vars

        private MonoAppearanceHolder appearanceHolder               = null;
        private MonoAppearanceHolder toolTipTitleAppearanceHolder   = null;

        private string toolTipText                      = string.Empty;
        private MonoToolTipImage toolTipImage           = MonoToolTipImage.Default;
        private string toolTipTitle                     = null;
        private MonoDefaultableBoolean enabled          = MonoDefaultableBoolean.Default;
        private MonoToolTipTextStyle toolTipTextStyle   = MonoToolTipTextStyle.Default;
        private string toolTipTextFormatted             = string.Empty;
   

        #endregion Private Vars

        #region Constructor

        /// <summary>
        /// Конструктор класса <see cref="MonoToolTipInfo"/>
        /// </summary>
        public MonoToolTipInfo()
        {
        }

        /// <summary>
        /// Конструктор класса <see cref="MonoToolTipInfo"/>, где <paramref name="toolTipText"/>, 
        /// <paramref name="toolTipImage"/>, <paramref name="toolTipTitle"/>, 
        /// <paramref name="enabled"/>  установлены в требуемое значение.
        /// </summary>
        public MonoToolTipInfo(string toolTipText, MonoToolTipImage toolTipImage, string toolTipTitle, MonoDefaultableBoolean enabled)
        {
            // Text goes through the property setter so null becomes an empty string; the other
            // three fields are assigned directly, so no change notification is raised during
            // construction.
            this.ToolTipText = toolTipText;
            this.toolTipImage = toolTipImage;
            this.toolTipTitle = toolTipTitle;
            this.enabled = enabled;
        }

        #endregion Constructor

        #region Public Properties

        #region Appearance

        /// <summary>
        /// Returns or sets a value that determines the visual appearance settings of the tooltip.
        /// </summary>
        public MonoAppearanceBase Appearance
        {
            get
            {
                if (this.appearanceHolder == null)
                {
                    this.appearanceHolder = new MonoAppearanceHolder();
                    // The holder is created lazily on first access and subscribed once, so changes
                    // inside the appearance bubble up through OnSubObjectPropChanged.
                    this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return this.appearanceHolder.Appearance;
            }

            set
            {
                // Assignment is skipped only when a holder exists, already has an appearance, and
                // the value equals it; in every other case the value is stored and Appearance is
                // notified.
                if (this.appearanceHolder == null || !this.appearanceHolder.HasAppearance || value != this.appearanceHolder.Appearance)
                {
                    if (this.appearanceHolder == null)
                    {
                        this.appearanceHolder = new MonoAppearanceHolder();
                        this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    this.appearanceHolder.Appearance = value;
                    NotifyPropChange(MonoToolTipPropertyIds.Appearance);
                }
            }
        }

        /// <summary>
        /// This is true only when a holder exists and actually holds an appearance, so reading
        /// Appearance alone can create a holder while this still returns false.
        /// </summary>
        internal bool HasAppearance
        {
            get
            {
                return this.appearanceHolder != null && this.appearanceHolder.HasAppearance;
            }
        }

        #endregion Appearance

        #region Enabled
        /// <summary>
        /// Returns or sets a value indicating whether the tooltip is currently enabled.
        /// </summary>
        public MonoDefaultableBoolean Enabled
        {
            get { return this.enabled; }
            set
            {
                if (this.enabled != value)
                {
                    this.enabled = value;
                    NotifyPropChange(MonoToolTipPropertyIds.Enabled);
                }
            }
        }
        #endregion Enabled

        #region ToolTipTitleAppearance
        /// <summary>
        /// Returns or sets a value that determines the visual appearance settings of the tooltip title
        /// </summary>
        public MonoAppearanceBase ToolTipTitleAppearance
        {
            get
            {
                if (this.toolTipTitleAppearanceHolder == null)
                {
                    this.toolTipTitleAppearanceHolder = new MonoAppearanceHolder();
                    this.toolTipTitleAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return this.toolTipTitleAppearanceHolder.Appearance;
            }

            set
            {
                // Same rule as Appearance, applied to the title appearance holder.
                if (this.toolTipTitleAppearanceHolder == null || !this.toolTipTitleAppearanceHolder.HasAppearance || value != this.toolTipTitleAppearanceHolder.Appearance)
                {
                    if (this.toolTipTitleAppearanceHolder == null)
                    {
                        this.toolTipTitleAppearanceHolder = new MonoAppearanceHolder();
                        this.toolTipTitleAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    this.toolTipTitleAppearanceHolder.Appearance = value;
                    NotifyPropChange(MonoToolTipPropertyIds.ToolTipTitleAppearance);
                }
            }
        }

        internal bool HasToolTipTitleAppearance
        {
            get
            {
                return this.toolTipTitleAppearanceHolder != null && this.toolTipTitleAppearanceHolder.HasAppearance;
            }
        }
        #endregion ToolTipTitleAppearance

        #region ToolTipImage
        /// <summary>
        /// Returns or sets a value that determines the image displayed in the tooltip.
        /// </summary>
        public MonoToolTipImage ToolTipImage
        {
            get { return this.toolTipImage; }
            set
            {
                if (this.toolTipImage != value)
                {
                    this.toolTipImage = value;
                    this.NotifyPropChange(MonoToolTipPropertyIds.ToolTipImage);
                }
            }
        }
        #endregion ToolTipImage

        #region ToolTipTitle
        /// <summary>
        /// Returns or sets the title for the tooltip window.
        /// </summary>
        public string ToolTipTitle
        {
            get { return this.toolTipTitle; }
            set
            {
                if (this.toolTipTitle != value)
                {
                    this.toolTipTitle = value;
                    this.NotifyPropChange(MonoToolTipPropertyIds.ToolTipTitle);
                }
            }
        }
        #endregion ToolTipTitle

        #region ToolTipText
        /// <summary>
        /// Returns or sets the text displayed within the tooltip.
        /// </summary>
        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                // The comparison runs before null is mapped to empty, so setting null while the
                // text is already empty stores the same empty value and still raises a
                // notification.
                if (this.toolTipText != value)
                {
                    if (null == value)
                        value = string.Empty;

                    this.toolTipText = value;
                    this.NotifyPropChange(MonoToolTipPropertyIds.ToolTipText);
                }
            }
        }
        #endregion ToolTipText

        #region ToolTipTextFormatted
        /// <summary>
        /// Returns or sets the formatted text displayed within the tooltip.
        /// </summary>
        public string ToolTipTextFormatted
        {
            get { return toolTipTextFormatted; }
            set
            {
                // Same rule as ToolTipText: null is stored as an empty string, and the comparison
                // happens before that mapping.
                if (toolTipTextFormatted != value)
                {
                    if (null == value)
                        value = string.Empty;

                    toolTipTextFormatted = value;
                    NotifyPropChange(MonoToolTipPropertyIds.ToolTipTextFormatted);
                }
            }
        }
        #endregion ToolTipTextFormatted

        #region ToolTipTextStyle
        /// <summary>
        /// Returns or sets a value indicating how the tooltip text is to be styled.
        /// </summary>
        /// <seealso cref="MonoToolTipInfo.ToolTipText"/>
        /// <seealso cref="MonoToolTipTextStyle"/>
        public MonoToolTipTextStyle ToolTipTextStyle
        {
            get { return toolTipTextStyle; }
            set
            {
                if (toolTipTextStyle == value)
                    return;
                toolTipTextStyle = value;
                NotifyPropChange(MonoToolTipPropertyIds.ToolTipTextStyle);
            }
        }
        #endregion ToolTipTextStyle

        #endregion Public Properties

        #region Methods

        #region public

        #region ResetAppearance
        /// <summary>
        /// Resets the Appearance property to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAppearance()
        {
            // Nothing is reset or notified when no appearance was ever set.
            if (this.HasAppearance)
            {
                this.appearanceHolder.Reset();
                NotifyPropChange(MonoToolTipPropertyIds.Appearance);
            }
        }
        #endregion ResetAppearance

        #region ShouldSerializeEnabled
        /// <summary>
        /// Returns whether the control should save its settings to the serialization store.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeEnabled()
        {
            // Only a non-Default value is written, so Default round-trips as the absence of a
            // setting.
            return this.enabled != MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the Enabled property to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetEnabled()
        {
            this.Enabled = MonoDefaultableBoolean.Default;
        }
        #endregion ShouldSerializeEnabled

        #region ResetToolTipTitleAppearance
        /// <summary>
        /// Resets the ToolTipTitleAppearance property to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetToolTipTitleAppearance()
        {
            if (this.HasToolTipTitleAppearance)
            {
                this.toolTipTitleAppearanceHolder.Reset();
                NotifyPropChange(MonoToolTipPropertyIds.ToolTipTitleAppearance);
            }
        }
        #endregion ResetToolTipTitleAppearance

        #region ShouldSerializeToolTipImage
        /// <summary>
        /// Returns whether the control should save its settings to the serialization store.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeToolTipImage()
        {
            return this.toolTipImage != MonoToolTipImage.Default;
        }

        /// <summary>
        /// Resets the ToolTipImage property to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetToolTipImage()
        {
            this.ToolTipImage = MonoToolTipImage.Default;
        }
        #endregion ShouldSerializeToolTipImage

        #region ShouldSerializeToolTipTitle
        /// <summary>
        /// Returns whether the control should save its settings to the serialization store.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeToolTipTitle()
        {
            // Null and empty titles are both treated as unset, and ResetToolTipTitle stores null.
            return this.toolTipTitle != null && this.toolTipTitle.Length > 0;
        }

        /// <summary>
        /// Resets the ToolTipTitle property to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetToolTipTitle()
        {
            this.ToolTipTitle = null;
        }
        #endregion ShouldSerializeToolTipTitle

        #region ShouldSerializeToolTipText
        /// <summary>
        /// Returns whether the control should save its settings to the serialization store.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeToolTipText()
        {
            // The field is never null after the setter, so in practice this checks for non-empty
            // text.
            return this.toolTipText != null && this.toolTipText.Length > 0;
        }

        /// <summary>
        /// Resets the ToolTipText property to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetToolTipText()
        {
            this.ToolTipText = string.Empty;
        }

        #endregion ShouldSerializeToolTipText
        #endregion public

        #region protected

        #region OnSubObjectPropChanged
        /// <summary>
        /// Method that is called when there was a property changed in the one of the child objects.
        /// </summary>
        /// <param name="propChange">Object that contains information about the property that was changed</param>
        protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
        {
            // Only changes whose source is the holder's root appearance are forwarded, each under
            // the property id of the appearance it belongs to.
            if (this.HasAppearance && propChange.Source == this.appearanceHolder.RootAppearance)
                this.NotifyPropChange(MonoToolTipPropertyIds.Appearance, propChange);

            if (this.HasToolTipTitleAppearance && propChange.Source == this.toolTipTitleAppearanceHolder.RootAppearance)
                this.NotifyPropChange(MonoToolTipPropertyIds.ToolTipTitleAppearance, propChange);
        }
        #endregion OnSubObjectPropChanged

        #endregion protected

        #region internal

        #region ShouldSerialize
        /// <summary>
        /// Returns true if any values have changed and need to be serialized
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerialize()
        {
            // check each of the internal members for a difference

            if (this.ShouldSerializeToolTipImage() ||
                this.ShouldSerializeToolTipTitle() ||
                this.ShouldSerializeToolTipText() ||
                this.ShouldSerializeEnabled() ||
                this.ShouldSerializeToolTipTextFormatted() ||
                this.HasAppearance ||
                this.HasToolTipTitleAppearance)
                return true;

            return this.ShouldSerializeToolTipTextStyle();
        }
        #endregion ShouldSerialize

        #region Private Methods

        #region Reset
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Reset()
        {
            this.ResetAppearance();
            this.ResetToolTipImage();
            this.ResetToolTipTitle();
            this.ResetToolTipTitleAppearance();
            this.ResetToolTipText();
            this.ResetToolTipTextFormatted();
            this.ResetToolTipTextStyle();
            this.ResetEnabled();

            // Reset the Tag property too
            this.ResetTag();
        }
        #endregion Reset

        #endregion Private Methods

        #endregion internal

        #endregion Methods

        #region ToString
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // An object with empty text prints as an empty string, for example in a property grid.
            if (!this.ShouldSerializeToolTipText())
                return String.Empty;

            return string.Format("ToolTipText: {0}", this.toolTipText);
        }
        #endregion ToString

        #region ToolTipTextFormatted

        #region ShouldSerializeToolTipTextFormatted
        /// <summary>
        /// Returns whether the control should save its settings to the serialization store.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeToolTipTextFormatted()
        {
            return this.toolTipTextFormatted != null && this.toolTipTextFormatted.Length > 0;
        }
        #endregion ShouldSerializeToolTipTextFormatted

        #region ResetToolTipTextFormatted
        /// <summary>
        /// Resets the ToolTipTextFormatted property to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetToolTipTextFormatted()
        {
            this.ToolTipTextFormatted = string.Empty;
        }
        #endregion ResetToolTipTextFormatted

        #endregion ToolTipTextFormatted

        #region ToolTipTextStyle

        #region ShouldSerializeToolTipTextStyle
        /// <summary>
        /// Returns whether the control should save its settings to the serialization store.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeToolTipTextStyle()
        {
            return this.toolTipTextStyle != MonoToolTipTextStyle.Default;
        }
        #endregion ShouldSerializeToolTipTextStyle

        #region ResetToolTipTextStyle
        /// <summary>
        /// Resets the ToolTipTextStyle property to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetToolTipTextStyle()
        {
            this.ToolTipTextStyle = MonoToolTipTextStyle.Default;
        }
        #endregion ResetToolTipTextStyle

        #endregion ToolTipTextStyle

        #region Type Converter

        /// <summary>
        /// Type converter that converts the data of the <see cref="MonoToolTipInfo"/> object into initialization data for a constructor.
        /// </summary>
        public sealed class UltraToolTipInfoConverter : ExpandableObjectConverter
        {
            #region CanConvertTo
            /// <summary>
            /// Returns whether this converter can convert the object to the specified type, 
            /// using the specified context.
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext object that provides a format context.</param>
            /// <param name="destinationType">A Type object that represents the type you want to convert to.</param>
            /// <returns>True if this converter can convert to the specified type, false otherwise.</returns>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(InstanceDescriptor))
                    return true;

                return base.CanConvertTo(context, destinationType);
            }
            #endregion //CanConvertTo

            #region ConvertTo

            /// <summary>
            /// Converts the given value object to the specified type, using the specified context and culture information.
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext object that provides a format context.</param>
            /// <param name="culture">A CultureInfo object. If null is passed, the current culture is assumed.</param>
            /// <param name="value">The Object to convert.</param>
            /// <param name="destinationType">The Type to convert the value parameter to.</param>
            /// <returns>An <see cref="T:System.Object"/> that represents the converted value.</returns>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                MonoToolTipInfo toolTipInfo = value as MonoToolTipInfo;

                if (destinationType == typeof(InstanceDescriptor) && toolTipInfo != null)
                {
                    // This signature has to match the four-argument public constructor. Only text,
                    // image, title and enabled go into the descriptor, and passing false for the
                    // last argument marks it as incomplete so the remaining properties are
                    // serialized separately.
                    Type[] types = {typeof(string), typeof(MonoToolTipImage), typeof(string), typeof(MonoDefaultableBoolean)};

                    object[] args = {toolTipInfo.ToolTipText, toolTipInfo.ToolTipImage, toolTipInfo.ToolTipTitle, toolTipInfo.Enabled};

                    // GetConstructor returns null if the runtime type has no constructor with
                    // exactly this signature.
                    ConstructorInfo ci = value.GetType().GetConstructor(types);

                    InstanceDescriptor id = new InstanceDescriptor(ci, args, false);

                    // A constructor expression never yields null, so this check always passes.
                    if (null != id)
                        return id;
                }

                return base.ConvertTo(context, culture, value, destinationType);

            }
            #endregion //ConvertTo
        }

        /// <summary>
        /// Type converter that converts the data of the <see cref="MonoToolTipInfo"/> object into initialization data for a constructor.
        /// </summary>
        public sealed class MonoToolTipInfoConverter : ExpandableObjectConverter
        {
            #region CanConvertTo
            /// <summary>
            /// Returns whether this converter can convert the object to the specified type, 
            /// using the specified context.
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext object that provides a format context.</param>
            /// <param name="destinationType">A Type object that represents the type you want to convert to.</param>
            /// <returns>True if this converter can convert to the specified type, false otherwise.</returns>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(InstanceDescriptor))
                    return true;

                return base.CanConvertTo(context, destinationType);
            }
            #endregion //CanConvertTo

            #region ConvertTo

            /// <summary>
            /// Converts the given value object to the specified type, using the specified context and culture information.
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext object that provides a format context.</param>
            /// <param name="culture">A CultureInfo object. If null is passed, the current culture is assumed.</param>
            /// <param name="value">The Object to convert.</param>
            /// <param name="destinationType">The Type to convert the value parameter to.</param>
            /// <returns>An <see cref="T:System.Object"/> that represents the converted value.</returns>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                MonoToolTipInfo toolTipInfo = value as MonoToolTipInfo;

                if (destinationType == typeof(InstanceDescriptor) && toolTipInfo != null)
                {
                    // The attribute on the class names this converter.
                    Type[] types = { typeof(string), typeof(MonoToolTipImage), typeof(string), typeof(MonoDefaultableBoolean) };

                    object[] args = { toolTipInfo.ToolTipText, toolTipInfo.ToolTipImage, toolTipInfo.ToolTipTitle, toolTipInfo.Enabled };

                    ConstructorInfo ci = value.GetType().GetConstructor(types);

                    InstanceDescriptor id = new InstanceDescriptor(ci, args, false);

                    if (null != id)
                        return id;
                }

                return base.ConvertTo(context, culture, value, destinationType);

            }

            #endregion //ConvertTo
        }


        #endregion Type Converter
    }
}
