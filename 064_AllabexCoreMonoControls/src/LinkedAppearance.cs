using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;


using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// An appearance whose settings are held by a root <see cref="MonoAppearance"/>.
    /// </summary>
	[TypeConverter(typeof(LinkedAppearance.LinkedAppearanceTypeConverter))]
    public class LinkedAppearance : MonoAppearanceBase
    {

        /// <summary>
        /// Null until Initialize supplies a root or the RootMonoAppearance getter creates a private
        /// one.
        /// </summary>
        MonoAppearance rootMonoAppearance;
        #region Protected Properties

        /// <summary>
        /// Gets the key of the root appearance.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Key
        {
            get
            {
                // Reading Key never creates a root; with none it is the empty string.
                if (rootMonoAppearance != null)
                    return rootMonoAppearance.Key;
                return string.Empty;
            }
        }
        #endregion protected Properties

        #region Public Properties

        #region RootMonoAppearance
        [EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
        public MonoAppearance RootMonoAppearance
        {
            get
            {
                // Lazy creation: reading or writing any forwarded property below creates a private
                // root if none is linked, so even a getter allocates. Use HasRootAppearance to
                // test for a root without creating one.
                if (rootMonoAppearance == null)
                {
                    rootMonoAppearance = new MonoAppearance();
                    // Subscribing here makes changes inside the root surface through
                    // OnSubObjectPropChanged, the same as for a root supplied through Initialize.
                    rootMonoAppearance.SubObjectPropChanged += SubObjectPropChangeHandler; 
                }
                return rootMonoAppearance;
            }
        }
    
        [EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
        public bool HasRootAppearance
        {
            get
            {
                // Tests the field directly, so unlike the forwarding properties it never creates a
                // root.
                return rootMonoAppearance != null;
            }
        }
        #endregion RootAppearance

        #region Data

        /// <summary>
        /// Returns an instance of the MonoAppearanceData structure that holds the actual
        /// property values. Use this for exposing complex appearance properties.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
        public override MonoAppearanceData Data
        {
            get
            {
                // The data struct comes from the root; this instance holds no appearance values of
                // its own.
                return this.RootMonoAppearance.Data;
            }
        }
        #endregion // Data

        #region BackColor

        /// <summary>
        /// Specifies the color that is used as the background color.
        /// </summary>
        public override Color BackColor
        {
            // Like every appearance property below, reads and writes go to the root, so all
            // LinkedAppearance objects sharing one root see each other's changes.
            get
            {
                return this.RootMonoAppearance.BackColor;
            }
            set
            {
                this.RootMonoAppearance.BackColor = value;
            }
        }
        #endregion // BackColor

        #region BackColor2
        /// <summary>
        /// Specifies the color that makes up the second back color in the gradient.
        /// </summary>
        public override Color BackColor2
        {
            get
            {
                return this.RootMonoAppearance.BackColor2;
            }
            set
            {
                this.RootMonoAppearance.BackColor2 = value;
            }
        }
        #endregion // BackColor2

        #region BackColorDisabled

        /// <summary>
        /// Gets/sets the background color for the element when it is disabled.
        /// </summary>
        public override Color BackColorDisabled
        {
            get
            {
                return this.RootMonoAppearance.BackColorDisabled;
            }
            set
            {
                this.RootMonoAppearance.BackColorDisabled = value;
            }
        }
        #endregion // BackColorDisabled

        #region BackColorDisabled2

        /// <summary>
        /// Gets/sets the secondary background color for the element when it is disabled.
        /// </summary>
        public override Color BackColorDisabled2
        {
            get
            {
                return this.RootMonoAppearance.BackColorDisabled2;
            }
            set
            {
                this.RootMonoAppearance.BackColorDisabled2 = value;
            }
        }
        #endregion // BackColorDisabled2

        #region BackColorAlpha

        /// <summary>
        /// Gets or sets the opacity with which the background colors of the element are drawn.
        /// </summary>
        public override MonoAlpha BackColorAlpha
        {
            get
            {
                return this.RootMonoAppearance.BackColorAlpha;
            }
            set
            {
                this.RootMonoAppearance.BackColorAlpha = value;
            }
        }
        #endregion // BackColorAlpha

        #region BackHatchStyle
        /// <summary>
        /// Indicates whether a pattern is to be drawn in addition to the background color.
        /// </summary>
        public override MonoBackHatchStyle BackHatchStyle
        {
            get
            {
                return this.RootMonoAppearance.BackHatchStyle;
            }
            set
            {
                this.RootMonoAppearance.BackHatchStyle = value;
            }
        }

        /// <summary>
        /// Determines how the gradient will be aligned to the related element.
        /// </summary>
        public override MonoGradientAlignment BackGradientAlignment
        {
            get
            {
                return this.RootMonoAppearance.BackGradientAlignment;
            }
            set
            {
                this.RootMonoAppearance.BackGradientAlignment = value;
            }
        }

        /// <summary>
        /// Determines how the gradient will be applied.
        /// </summary>
        public override MonoGradientStyle BackGradientStyle
        {
            get
            {
                return this.RootMonoAppearance.BackGradientStyle;
            }
            set
            {
                this.RootMonoAppearance.BackGradientStyle = value;
            }
        }

        #endregion BackHatchStyle

		#region ForeColor

        /// <summary>
        /// Specifies the color that is used as the text color.
        /// </summary>
		public override Color ForeColor
		{
            get
            {
                return this.RootMonoAppearance.ForeColor;
            }
            set
            {
                this.RootMonoAppearance.ForeColor = value;
            }
		}
		#endregion // ForeColor

		#region ForeColorDisabled

        /// <summary>
        /// Gets/sets the color to apply to text when the element is disabled.
        /// </summary>
		public override Color ForeColorDisabled
		{
            get
            {
                return this.RootMonoAppearance.ForeColorDisabled;
            }
            set
            {
                this.RootMonoAppearance.ForeColorDisabled = value;
            }
		}
		#endregion // ForeColorDisabled

		#region ForegroundAlpha
        /// <summary>
        /// Determines the opacity of the text.
        /// </summary>
		public override MonoAlpha ForegroundAlpha
		{
            get
            {
                return this.RootMonoAppearance.ForegroundAlpha;
            }
            set
            {
                this.RootMonoAppearance.ForegroundAlpha = value;
            }
		}
		#endregion // ForegroundAlpha

		#region BorderColor

        /// <summary>
        /// Specifies the color that is used as the border color around or directly adjacent to elements.
        /// </summary>
		public override Color BorderColor
		{
            get
            {
                return this.RootMonoAppearance.BorderColor;
            }
            set
            {
                this.RootMonoAppearance.BorderColor = value;
            }
		}
		#endregion // BorderColor

		#region BorderColor2

        /// <summary>
        /// Specifies the color that is used as the second border color around or directly adjacent to elements
        /// </summary>
		public override Color BorderColor2
		{
            get
            {
                return this.RootMonoAppearance.BorderColor2;
            }
            set
            {
                this.RootMonoAppearance.BorderColor2 = value;
            }
		}
		#endregion // BorderColor2

        #region BorderColor3DBase
        /// <summary>
        /// Determines the base color used to give a group of elements a 3D look.
        /// </summary>
		public override Color BorderColor3DBase
		{
            get
            {
                return this.RootMonoAppearance.BorderColor3DBase;
            }
            set
            {
                this.RootMonoAppearance.BorderColor3DBase = value;
            }
		}
		#endregion // BorderColor3DBase

		#region BorderAlpha
        /// <summary>
        /// Determines the opacity with which the border around and adjacent to an element is drawn.
        /// </summary>
		public override MonoAlpha BorderAlpha
		{
            get
            {
                return this.RootMonoAppearance.BorderAlpha;
            }
            set
            {
                this.RootMonoAppearance.BorderAlpha = value;
            }
		}
		#endregion // BorderAlpha

		#region TextTrimming

        /// <summary>
        /// Indicates if and where characters should to be trimmed out of the text if it does not fit.
        /// </summary>
		public override MonoTextTrimming TextTrimming
		{
            get
            {
                return this.RootMonoAppearance.TextTrimming;
            }
            set
            {
                this.RootMonoAppearance.TextTrimming = value;
            }
		}
		#endregion // TextTrimming

		#region TextHAlign

        /// <summary>
        /// Controls the horizontal location of the text.
        /// </summary>
		public override MonoHAlign TextHAlign
		{
            get
            {
                return this.RootMonoAppearance.TextHAlign;
            }
            set
            {
                this.RootMonoAppearance.TextHAlign = value;
            }
		}
		#endregion // TextHAlign

		#region TextVAlign

        /// <summary>
        /// Controls the vertical location of the text.
        /// </summary>
		public override MonoVAlign TextVAlign
		{
            get
            {
                return this.RootMonoAppearance.TextVAlign;
            }
            set
            {
                this.RootMonoAppearance.TextVAlign = value;
            }
		}
		#endregion // TextVAlign

	

		
        #region ImageHAlign

        /// <summary>
        /// Controls the horizontal location of the image.
        /// </summary>
        public override MonoHAlign ImageHAlign
        {
            get
            {
                return this.RootMonoAppearance.ImageHAlign;
            }
            set
            {
                this.RootMonoAppearance.ImageHAlign = value;
            }
        }
        #endregion // ImageHAlign

        #region ImageVAlign

        /// <summary>
        /// Controls the vertical location of the image.
        /// </summary>
        public override MonoVAlign ImageVAlign
        {
            get
            {
                return this.RootMonoAppearance.ImageVAlign;
            }
            set
            {
                this.RootMonoAppearance.ImageVAlign = value;
            }
        }
        #endregion // ImageVAlign

		
		#region FontData
		/// <summary>
        /// Returns an instance of the <see cref="MonoFontData"/> class that holds font properties.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override MonoFontData FontData
		{
			get
			{
				// The root's FontData object is returned, so changing its members changes the
				// shared root.
				return this.RootMonoAppearance.FontData;
			}
		}
		#endregion // FontData

		#region Cursor
        /// <summary>
        /// See the <see cref="MonoAppearance.Cursor"/> property of the MonoAppearance class.
        /// </summary>
        public override MonoCursor Cursor
        {
            get
            {
                return this.RootMonoAppearance.Cursor;
            }
            set
            {
                this.RootMonoAppearance.Cursor = value;
            }
        }
		#endregion // Cursor

		#region Image
        /// <summary>
        /// Gets or sets the image that represents the appearance. See the <see cref="LinkedAppearance.GetImage(MonoImageList)"/> for information on how to get the resolved image.
        /// </summary>
        [TypeConverter(typeof(MonoAppearance.AppearanceImageTypeConverter))]
        public override Image Image
        {
            get
            {
                return this.RootMonoAppearance.Image;
            }
            set
            {
                this.RootMonoAppearance.Image = value;
            }
        }
		#endregion // Image

		#region ImageAlpha
        /// <summary>
        /// Determines the opacity with which the <strong>Image</strong> is drawn.
        /// </summary>
        public override MonoAlpha ImageAlpha
		{
            get
            {
                return this.RootMonoAppearance.ImageAlpha;
            }
            set
            {
                this.RootMonoAppearance.ImageAlpha = value;
            }
		}
		#endregion // ImageAlpha

		#region ImageBackground

        /// <summary>
        /// Identifies the image to be displayed in the element's background. See the <see cref="LinkedAppearance.GetImageBackground(bool)"/> for information on how to get the resolved image.
        /// </summary>
        public override Image ImageBackground
        {
            get
            {
                return this.RootMonoAppearance.ImageBackground;
            }
            set
            {
                this.RootMonoAppearance.ImageBackground = value;
            }
        }
		#endregion // ImageBackground

		#region ImageBackgroundAlpha

        /// <summary>
        /// Determines the opacity with which the <see cref="MonoAppearance.ImageBackground"/> is drawn.
        /// </summary>
        public override MonoAlpha ImageBackgroundAlpha
		{
            get
            {
                return this.RootMonoAppearance.ImageBackgroundAlpha;
            }
            set
            {
                this.RootMonoAppearance.ImageBackgroundAlpha = value;
            }
		}
		#endregion // ImageBackgroundAlpha

		#region ImageBackgroundOrigin

        /// <summary>
        /// Gets or sets a value that determines the origin to which the background images will be positioned or stretched within control elements.
        /// </summary>
        public override MonoImageBackgroundOrigin ImageBackgroundOrigin
        {
            get
            {
                return this.RootMonoAppearance.ImageBackgroundOrigin;
            }
            set
            {
                this.RootMonoAppearance.ImageBackgroundOrigin = value;
            }
        }
		#endregion // ImageBackgroundOrigin

		#region ImageBackgroundStyle
        /// <summary>
        /// Determines how background images are laid out in control elements.
        /// </summary>
        public override MonoImageBackgroundStyle ImageBackgroundStyle
        {
            get
            {
                return this.RootMonoAppearance.ImageBackgroundStyle;
            }
            set
            {
                this.RootMonoAppearance.ImageBackgroundStyle = value;
            }
        }
		#endregion // ImageBackgroundStyle

		#region AlphaLevel

        /// <summary>
        /// Determines the opacity of all elements associated with this appearance.
        /// </summary>
        public override short AlphaLevel
        {
            get
            {
                return this.RootMonoAppearance.AlphaLevel;
            }
            set
            {
                this.RootMonoAppearance.AlphaLevel = value;
            }
        }
		#endregion // AlphaLevel

		#region ThemedElementAlpha

        /// <summary>
        /// Determines the opacity with which themed user interface elements are drawn
        /// </summary>
        public override MonoAlpha ThemedElementAlpha
        {
            get
            {
                return this.RootMonoAppearance.ThemedElementAlpha;
            }
            set
            {
                this.RootMonoAppearance.ThemedElementAlpha = value;
            }
        }
        #endregion // ThemedElementAlpha

        #region HasFontData

        /// <summary>
        /// Returns true if the <see cref="MonoFontData"/> property has been set to something non-default.
        /// </summary>
        public override bool HasFontData
        {
            get
            {
                // Reports the root's state; reading it creates a root if none exists.
                return this.RootMonoAppearance.HasFontData;
            }
        }
        #endregion // HasFontData
		#region ImageBackgroundStretchMargins
        /// <summary>
        /// Gets/sets the margin settings for an image used as a stretched background.
        /// </summary>
        public override MonoImageBackgroundStretchMargins ImageBackgroundStretchMargins
        {
            get
            {
                return this.RootMonoAppearance.ImageBackgroundStretchMargins;
            }
            set
            {
                this.RootMonoAppearance.ImageBackgroundStretchMargins = value;
            }
        }

        #endregion // ImageBackgroundStretchMargins
		#region NonDefaultSettings

        /// <summary>
        /// Returns a flagged enumeration value indicating which appearance properties have been set on the associated <see cref="MonoAppearance"/>, and what properties still use their default values.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override MonoAppearancePropFlags NonDefaultSettings
        {
            // The flags are the root's, so they reflect settings made through any appearance
            // linked to that root.
            get { return this.RootMonoAppearance.NonDefaultSettings; }
        }
        #endregion // NonDefaultSettings

		#region ImageBackgroundDisabled

        /// <summary>
        /// Gets or sets the image to be displayed in the background of the associated element when it is disabled.
        /// </summary>
        public override Image ImageBackgroundDisabled
        {
            get { return this.RootMonoAppearance.ImageBackgroundDisabled; }
            set { this.RootMonoAppearance.ImageBackgroundDisabled = value; }
        }
        #endregion // ImageBackgroundDisabled

		#region StyleLibraryName

        /// <summary>
        /// Gets or sets the name used to look up the element style.
        /// </summary>
        public override string StyleLibraryName
        {
            get { return this.RootMonoAppearance.StyleLibraryName; }
            set { this.RootMonoAppearance.StyleLibraryName = value; }
        }
        #endregion // StyleLibraryName

		#region StyleResourceName
        /// <summary>
        /// Gets or sets the name of the resource that contains styles
        /// </summary>
        public override string StyleResourceName
        {
            get { return this.RootMonoAppearance.StyleResourceName; }
            set { this.RootMonoAppearance.StyleResourceName = value; }
        }
        #endregion // StyleResourceName
		#endregion // Public Properties

		#region Constructor
		/// <summary>
        /// Initializes a new instance of the <see cref="LinkedAppearance"/> class. Returns a new <b>LinkedAppearance</b> object. 
		/// </summary>
		/// <param name="id">Identifier for appearance.</param>
        public LinkedAppearance(int id) : base(id)
        {
        }
		#endregion // Constructor

		#region Methods
		#region Public Methods
		#region ShouldSerialize

        /// <summary>
        /// Returns true if any settings which need to be serialized have been modified.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public override bool ShouldSerialize()
        {
            // No root means nothing to write. A root outside a collection is written only if its
            // own settings need it. A root inside a collection always needs writing, because the
            // link itself has to persist.
            if (rootMonoAppearance == null)
                return false;
            else if (rootMonoAppearance.IndexInCollection < 0)
                return rootMonoAppearance.ShouldSerialize();
            
            return true;
        }
		#endregion // ShouldSerialize

		#region Initialize
        /// <summary>
        /// Initializes the settings from a 'root' appearance. After this method is called 
        /// the settings are not stored on this instance but on the root one.
        /// </summary>
        /// <param name="rootMonoAppearance">The root appearance that holds the settings.</param>
        internal void Initialize(MonoAppearance rootMonoAppearance)
        {
            // The handler is detached from the old root first so it no longer forwards changes
            // here; calling this twice with the same root leaves exactly one subscription.
            if (this.rootMonoAppearance != null)
                this.rootMonoAppearance.SubObjectPropChanged -= new PropChangeEventHandler(SubObjectPropChangeHandler);

            this.rootMonoAppearance = rootMonoAppearance;

            // Passing null leaves the appearance unlinked; the next forwarded property read then
            // creates a fresh private root.
            if (this.rootMonoAppearance == null)
                return;

            this.rootMonoAppearance.SubObjectPropChanged += new PropChangeEventHandler(SubObjectPropChangeHandler);
        }
		#endregion // Initialize

		#region OnSubObjectPropChanged
        /// <summary>
        /// Called when the a sub object has changed
        /// </summary>
        /// <param name="propChange">Information about the change.</param>
        protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
        {
            // Re-raises the root's sub-object changes as this appearance's own, so listeners on
            // the linked appearance learn of edits made through the root.
            NotifyPropChange(propChange);
        }
		#endregion // OnSubObjectPropChanged

		#region ToString
        /// <summary>
        /// Returns a string representation of the object
        /// </summary>
        public override string ToString()
        {
            // Without a root the text is empty and no root is created.
            if (rootMonoAppearance == null)
                return string.Empty;

            string key = Key;
            int index = rootMonoAppearance.IndexInCollection;
            if (index < 0)
            {
                // A root outside a collection describes itself.
                return rootMonoAppearance.ToString();
            }
            else
            {
                string toStringStr = "FromAppearancesCollection[{0}] {1}";
                // A formatting exception is swallowed and the unformatted text is returned.
                try
                {
                    toStringStr = string.Format(toStringStr, index.ToString(), key);
                }
                catch (Exception)
                {
                }
                return toStringStr;
            }
        }
		#endregion // ToString

		#region MergeData
        /// <summary>
        /// Merges the properties inherited from 'higher up' objects in the heirarchy of objects that inherit properties.
        /// </summary>
        /// <param name="target">The target MonoAppearanceData.</param>
        /// <param name="requestedProps">Requested properties to merge.</param>
        public override void MergeData(ref MonoAppearanceData target, ref MonoAppearancePropFlags requestedProps)
        {
            // With no root, target and requestedProps are left untouched.
            if (rootMonoAppearance == null)
                return;

            rootMonoAppearance.MergeData(ref target, ref requestedProps);
        }
		#endregion // MergeData

		#region Reset
        /// <summary>
        /// Resets all the appearance's properties to their default values.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public override void Reset()
        {
            // With no root there is nothing to reset. Otherwise the shared root is reset, which
            // affects every appearance linked to it.
            if (rootMonoAppearance == null)
                return;

            rootMonoAppearance.Reset();
        }
		#endregion // Reset

		#region Clone
        /// <summary>
        /// Clone all settings from the appearance to a new appearance.
        /// </summary>
        /// <returns>A new LinkedAppearance object linked to the same root appearance.</returns>
		public override Object Clone()
		{
            // The clone keeps the id, key and tag, and shares the same root rather than a copy, so
            // edits through either object change both.
            LinkedAppearance newItem = new LinkedAppearance(this.internalIDValue);
            newItem.Key = this.Key;
			newItem.tagValue = this.Tag;

            // The field is tested rather than the property, so cloning an unlinked appearance
            // creates no root for either object.
            if (rootMonoAppearance != null)
                newItem.Initialize(this.RootMonoAppearance);

            return newItem;
		}
		#endregion // Clone

		#region ShouldSerializeFontData
        /// <summary>
        /// Returns true if FontData has been set.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)] 
		public override bool ShouldSerializeFontData()
		{
			// Goes through RootMonoAppearance, so a root is created if none exists; the same holds
			// for the methods below.
			return this.RootMonoAppearance.ShouldSerializeFontData();
		}
		#endregion // ShouldSerializeFontData

		#region ResetFontData
		/// <summary>
		/// Resets FontData to its default value.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public override void ResetFontData()
		{
			this.RootMonoAppearance.ResetFontData();
		}
		#endregion // ResetFontData

		#region GetImage

		/// <summary>
		/// Returns the image as an <see cref="Image"/> regardless of how it was specified.
		/// </summary>
		/// <param name="imageList">The image list to use to get the image from if the image is specified by an index or key.</param>
		/// <returns>An <see cref="System.Drawing.Image"/> representing the image to be displayed for the appearance.</returns>
		public override Image GetImage(MonoImageList imageList)
		{
			// The image is resolved by the root against the given list.
			return this.RootMonoAppearance.GetImage(imageList);
		}
		#endregion // GetImage

		#region HasPropertyBeenSet

		/// <summary>
		/// Returns true if a property has been set on the appearance object.
		/// </summary>
		/// <param name="requestedProp">The appearance requested properties</param>
		/// <returns>True if the property has been set otherwise false.</returns>
		public override bool HasPropertyBeenSet(MonoAppearancePropFlags requestedProp)
		{
			return this.RootMonoAppearance.HasPropertyBeenSet(requestedProp);
		}
		#endregion // HasPropertyBeenSet

		#region HavePropertiesBeenSet

		/// <summary>
		/// Checks if any of the properties specified has been explicitly set on this appearance.
		/// </summary>
		/// <param name="propertiesToCheck">Properties to check if they have been set.</param>
		/// <returns>True if any of the specified properties have been explicitly set on this appearance.</returns>
		public override bool HavePropertiesBeenSet(MonoAppearancePropFlags propertiesToCheck)
		{
			return this.RootMonoAppearance.HavePropertiesBeenSet(propertiesToCheck);
		}
		#endregion // HavePropertiesBeenSet	
		#region CreateFont

		/// <summary>
		/// Returns a <see cref="System.Drawing.Font"/> that has been modified to reflect the <see cref="MonoFontData"/> settings associated with this instance.
		/// </summary>
		/// <param name="baseFont">The base font to modify according to this instance's <see cref="MonoFontData"/> settings.</param>
		/// <param name="scalingFactor">The scaling factor to apply to the font size.</param>
		/// <returns>The modified font.</returns>
		public override Font CreateFont(Font baseFont, float scalingFactor)
		{
			return this.RootMonoAppearance.CreateFont(baseFont, scalingFactor);
		}

		/// <summary>
		/// Returns a <see cref="System.Drawing.Font"/> that has been modified to reflect the <see cref="MonoFontData"/> settings associated with this instance.
		/// </summary>
		/// <param name="baseFont">The base font to modify according to this instance's FontData settings.</param>
		/// <returns>The modified font.</returns>
		public override Font CreateFont(Font baseFont)
		{
			return this.RootMonoAppearance.CreateFont(baseFont);
		}
		#endregion // CreateFont

		#region GetImageBackground

		/// <summary>
		/// Returns an image specified for background use as an <see cref="System.Drawing.Image"/> regardless of how it was specified.
		/// </summary>
		/// <param name="enabled">Whether the element is enabled.</param>
		/// <returns>An <see cref="System.Drawing.Image"/>representing an image suitable for use as a background image for the element using the this appearance</returns>
		public override Image GetImageBackground(bool enabled)
		{
			return this.RootMonoAppearance.GetImageBackground(enabled);
		}

		#endregion // GetImageBackground

        #endregion // Public Methods
		#endregion // Methods

        #region Nested Classes

        /// <summary>
        /// The type converter for the <see cref="LinkedAppearance"/>.
        /// </summary>
        public sealed class LinkedAppearanceTypeConverter : ExpandableObjectConverter
        {
            /// <summary>
            /// Returns whether this converter can convert the object to the specified type.
            /// </summary>
            /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides context information.</param>
            /// <param name="destinationType">A <see cref="Type"/> that represents the type to convert the value to.</param>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                // Advertising InstanceDescriptor lets designer code serialization emit a
                // constructor call for this type.
                if (destinationType == typeof(InstanceDescriptor))
                    return true;

                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// Converts the specified value to an <see cref="InstanceDescriptor"/>
            /// </summary>
            /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides context information.</param>
            /// <param name="culture">A <b>CultureInfo</b> which specifies the active culture.</param>
            /// <param name="value">A <see cref="LinkedAppearance"/> whose value is to be converted.</param>
            /// <param name="destinationType">A <see cref="Type"/> that represents the type to convert the value to.</param>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                // A null destination type is rejected before any other check.
                if (destinationType == null)
                    throw new ArgumentNullException("LE_ArgumentNullException_0");

                if (destinationType == typeof(InstanceDescriptor))
                {
                    LinkedAppearance appearance = value as LinkedAppearance;

                    if (appearance != null)
                    {
                        // Only a root that sits in a collection has a meaningful index to refer
                        // back to.
                        bool isInMonoAppearancesCollection =
                            appearance.rootMonoAppearance != null &&
                            appearance.rootMonoAppearance.IndexInCollection >= 0;
                        {
                            // If the int constructor cannot be found by reflection, conversion
                            // falls through to the base converter.
                            if (typeof(LinkedAppearance).GetConstructor(new Type[] { typeof(int) }) != null)
                                // Outside a collection the id 0 is serialized so no arbitrary index is referred to.
                                if (isInMonoAppearancesCollection)
                                    return new InstanceDescriptor(typeof(LinkedAppearance).GetConstructor(new Type[] { typeof(int) }), new object[] { appearance.InternalID }, true);
                                else
                                    return new InstanceDescriptor(typeof(LinkedAppearance).GetConstructor(new Type[] { typeof(int) }), new object[] { 0 }, false);
                        }
                    }
                }

                // Other destination types, and values that are not a LinkedAppearance, are handled
                // by the base converter.
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        #endregion // Nested Classes
    }

}
