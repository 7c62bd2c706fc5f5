using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions; // Import SecurityPermission and SecurityPermissionFlag.
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	#region MonoAppearance Class

	/// <summary>
	///		Defines the appearance for a control or a section of a control.
	/// </summary>
	[ 
		TypeConverter( typeof( MonoAppearance.AppearanceTypeConverter ) ),
		System.ComponentModel.Design.Serialization.DesignerSerializer( "Design.SubObjectCodeDomSerializer`1[Appearance], Infragistics2.Win.v10.3.Design, Version=10.3.20103.2094, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" ),
		Serializable()
	]
	public class MonoAppearance : MonoAppearanceBase, ISerializable, IDeserializationCallback
	{
		#region Private Vars

		protected MonoAppearanceData dataValue;

		// Keep track whether we hooked into the propchange of the font data
		private bool fontPropChangeHooked;

		// Also keep track of the font data object itself so we can unhook nicely
		// should it change.
		//
		private MonoFontData hookedFontData;

		private MonoStyleResource resource;

		#endregion Private Vars

		#region Data Property

		/// <summary>
		/// Returns current effective appearance data.
		/// </summary>
		[
			Browsable( false ), EditorBrowsable( EditorBrowsableState.Advanced )
		]
		public override MonoAppearanceData Data
		{
			get
			{
				// Returns a clone, so callers cannot change this appearance's state through the
				// returned data.
				return this.dataValue.Clone();
			}
		}

		#endregion Data Property

		#region IndexInCollection

		internal int IndexInCollection
		{
			get
			{
				// The owning collection is checked first, then the holder's collection. The result
				// is -1 when the appearance is in neither, and ToString relies on that to decide
				// whether to print the key.
				if ( null != this.Collection )
					return this.Collection.IndexOf( this );
				else
				if ( null != this.Holder && null != this.Holder.Collection )
					return this.Holder.Collection.IndexOf( this );

				return -1;
			}
		}

		#endregion

		#region Owner

		internal MonoAppearancesCollection Collection
		{
			get
			{
				return this.PrimaryCollection as MonoAppearancesCollection;
			}

			set
			{
				this.PrimaryCollection = value;

				// An ID is assigned only the first time the appearance joins a collection. An
				// existing nonzero ID is kept, and assigning null leaves the ID unchanged.
				if ( null != value && 0 == this.internalIDValue )
					this.internalIDValue = value.GetUniqueAppearanceID();
			}
		}

		#endregion // Owner

		#region BackColor

		/// <summary>
		/// Returns or sets the background color. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				// The style resource is consulted only while BackColor has not been set locally.
				// The local value is passed as the fallback for the resource to return when it has
				// nothing for this property. A value set through the property therefore always
				// wins over the style library.
				if ( null != this.resource && !this.ShouldSerializeBackColor() )
					return (Color)this.resource.GetPropertyValue( MonoAppearancePropFlags.BackColor, this.dataValue.BackColor );

				return this.dataValue.BackColor;
			}

			set
			{
				// Writes only the local data. No property change notification is raised here,
				// unlike the Image setter.
				this.dataValue.BackColor = value;
			}
		}

		#endregion BackColor

		#region BackColor2

		/// <summary>
		/// Returns or sets the background secondary color. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		public override System.Drawing.Color BackColor2
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeBackColor2() )
					return (Color)this.resource.GetPropertyValue( MonoAppearancePropFlags.BackColor2, this.dataValue.BackColor2 );

				return this.dataValue.BackColor2;
			}

			set
			{
				this.dataValue.BackColor2 = value;
			}
		}

		#endregion BackColor2

		#region BackColorDisabled

		/// <summary>
		/// Returns or sets the background color when the control is disabled. If set is via 
		/// property setters. If get, the resource values would take the preference.
		/// </summary>
		public override System.Drawing.Color BackColorDisabled
		{
			get
			{
				if (  null != this.resource && !this.ShouldSerializeBackColorDisabled() )
					return (Color)this.resource.GetPropertyValue( MonoAppearancePropFlags.BackColorDisabled, this.dataValue.BackColorDisabled );

				return this.dataValue.BackColorDisabled;
			}

			set
			{
				this.dataValue.BackColorDisabled = value;
			}
		}

		#endregion BackColorDisabled

		#region BackColorDisabled2

		/// <summary>
		/// Returns or sets The secondary color when the control is disabled. If set is via 
		/// property setters. If get, the resource values would take the preference.
		/// </summary>
		public override System.Drawing.Color BackColorDisabled2
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeBackColorDisabled2() )
					return (Color)this.resource.GetPropertyValue( MonoAppearancePropFlags.BackColorDisabled2, this.dataValue.BackColorDisabled2 );

				return this.dataValue.BackColorDisabled2;
			}

			set
			{
				this.dataValue.BackColorDisabled2 = value;
			}
		}

		#endregion BackColorDisabled2

		#region BackColorAlpha

		/// <summary>
		/// Returns or sets the alpha transparency level when blending this object's 
		/// background color with the background color of what is beneath it (i.e. 
		/// what was painted first) If the source is fully transparent then the destination 
		/// won't be affected by the source at all. If the source is Opaque, then the 
		/// destination will be completely covered by the source object. If the source 
		/// is in-between, e.g. 50% transparent then the destination color will be a 
		/// 50-50 blend of the source and destination. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when property is set to a value that is not a valid MonoAlpha.</exception>
		public override MonoAlpha BackColorAlpha
		{
			get
			{
				// if bit is set and we have a resource, then its causing the prop
				// to be unset so get appropriate value from the resource
				//
				if ( null != this.resource && !this.ShouldSerializeBackColorAlpha() )
					return (MonoAlpha)this.resource.GetPropertyValue( MonoAppearancePropFlags.BackColorAlpha, this.dataValue.BackColorAlpha );

				return this.dataValue.BackColorAlpha;
			}

			set
			{
				// only validate if its a known MonoAlpha
				//
				if ( !System.Enum.IsDefined( typeof( MonoAlpha ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.BackColorAlpha = value;
			}
		}

		#endregion BackColorAlpha

		#region BackHatchStyle

		/// <summary>
		/// Returns or sets a value indicating whether the object's background color should be used, with alpha blending, 
		/// with a hatch style drawn over the background. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		public override MonoBackHatchStyle BackHatchStyle
		{
			get
			{
				// if bit is set and we have a resource, then its causing the prop
				// to be unset so get appropriate value from the resource
				//
				if (  null != this.resource && !this.ShouldSerializeBackHatchStyle() )
					return (MonoBackHatchStyle)this.resource.GetPropertyValue( MonoAppearancePropFlags.BackHatchStyle, this.dataValue.BackHatchStyle );

				return this.dataValue.BackHatchStyle;
			}

			set
			{
				// only validate if its a known MonoBackHatchStyle
				//
				if ( !System.Enum.IsDefined( typeof( MonoBackHatchStyle ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.BackHatchStyle = value;
			}
		}

		#endregion BackHatchStyle

		#region BackGradientAlignment

		/// <summary>
		/// Returns or sets the alignment of a background gradient if the background color BackColor is to be drawn with a gradient style. 
		/// If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when property is set to a value that is not a valid MonoGradientAlignment.</exception>
		public override MonoGradientAlignment BackGradientAlignment
		{
			get
			{
				// if bit is set and we have a resource, then its causing the prop
				// to be unset so get appropriate value from the resource
				//
				if ( null != this.resource && !this.ShouldSerializeBackGradientAlignment() )
					return (MonoGradientAlignment)this.resource.GetPropertyValue( MonoAppearancePropFlags.BackGradientAlignment, this.dataValue.BackGradientAlignment );

				return this.dataValue.BackGradientAlignment;
			}

			set
			{
				// only validate if its a known MonoGradientAlignment
				//
				if ( !System.Enum.IsDefined( typeof( MonoGradientAlignment ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.BackGradientAlignment = value;
			}
		}

		#endregion BackGradientAlignment

		#region BackGradientStyle

		/// <summary>
		/// Returns or sets the style of the gradient if the background color BackColor is to be drawn with a gradient style. 
		/// If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when property is set to a value that is not a valid MonoGradientStyle.</exception>
		public override MonoGradientStyle BackGradientStyle
		{
			get
			{
				// if bit is set and we have a resource, then its causing the prop
				// to be unset so get appropriate value from the resource
				//
				if ( null != this.resource && !this.ShouldSerializeBackGradientStyle() )
					return (MonoGradientStyle)this.resource.GetPropertyValue( MonoAppearancePropFlags.BackGradientStyle, this.dataValue.BackGradientStyle );

				return this.dataValue.BackGradientStyle;
			}

			set
			{
				// only validate if its a known MonoGradientStyle
				//
				if ( !System.Enum.IsDefined( typeof( MonoGradientStyle ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.BackGradientStyle = value;
			}
		}

		#endregion // BackGradientStyle

		#region ForeColor

		/// <summary>
		/// Returns or sets the text foreground color. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		public override System.Drawing.Color ForeColor
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeForeColor() )
					return (Color)this.resource.GetPropertyValue( MonoAppearancePropFlags.ForeColor, this.dataValue.ForeColor );

				return this.dataValue.ForeColor;
			}

			set
			{
				this.dataValue.ForeColor = value;
			}
		}

		#endregion ForeColor

		#region ForeColorDisabled

		/// <summary>
		/// Returns or sets the text foreground color when the control is disabled. If set is via 
		/// property setters. If get, the resource values would take the preference.
		/// </summary>
		public override System.Drawing.Color ForeColorDisabled
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeForeColorDisabled() )
					return (Color)this.resource.GetPropertyValue( MonoAppearancePropFlags.ForeColorDisabled, this.dataValue.ForeColorDisabled );

				return this.dataValue.ForeColorDisabled;
			}

			set
			{
				this.dataValue.ForeColorDisabled = value;
			}
		}

		#endregion ForeColorDisabled

		#region ForegroundAlpha

		/// <summary>
		/// Returns or sets the alpha transparency level when blending this object's 
		/// text color with the background color of what it is being painted onto.  
		/// If the source is fully transparent then the destination won't be affected 
		/// by this object at all. If this object is Opaque, then the destination will be 
		/// covered by this object's text color. If the source is in-between. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when property is set to a value that is not a valid MonoAlpha.</exception>
		public override MonoAlpha ForegroundAlpha
		{
			get
			{
				// if bit is set and we have a resource, then its causing the prop
				// to be unset so get appropriate value from the resource
				//
				if (  null != this.resource && !this.ShouldSerializeForegroundAlpha() )
					return (MonoAlpha)this.resource.GetPropertyValue( MonoAppearancePropFlags.ForegroundAlpha, this.dataValue.ForegroundAlpha );

				return this.dataValue.ForegroundAlpha;
			}

			set
			{
				// only validate if its a known MonoAlpha
				//
				if ( !System.Enum.IsDefined( typeof( MonoAlpha ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.ForegroundAlpha = value;
			}
		}

		#endregion ForegroundAlpha

		#region BorderColor

		/// <summary>
		/// Returns or sets the color of the border. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		public override System.Drawing.Color BorderColor
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeBorderColor() )
					return (Color)this.resource.GetPropertyValue( MonoAppearancePropFlags.BorderColor, this.dataValue.BorderColor );

				return this.dataValue.BorderColor;
			}

			set
			{
				this.dataValue.BorderColor = value;
			}
		}

		#endregion BorderColor

		#region BorderColor2

		/// <summary>
		/// Returns or sets the secondary color to be used with various style settings that effect the border appearance. If set 
		/// is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override System.Drawing.Color BorderColor2
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeBorderColor2() )
					return (Color)this.resource.GetPropertyValue( MonoAppearancePropFlags.BorderColor2, this.dataValue.BorderColor2 );

				return this.dataValue.BorderColor2;
			}

			set
			{
				this.dataValue.BorderColor2 = value;
			}
		}

		#endregion BorderColor2

		#region BorderColor3DBase

		/// <summary>
		/// Returns or sets the base color to be used when the BorderStyle is 
		/// 'Standard3D'. If set is via property setters. If get, the resource values 
		/// would take the preference.
		/// </summary>
		public override System.Drawing.Color BorderColor3DBase
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeBorderColor3DBase() )
					return (Color)this.resource.GetPropertyValue( MonoAppearancePropFlags.BorderColor3DBase, this.dataValue.BorderColor3DBase );

				return this.dataValue.BorderColor3DBase;
			}

			set
			{
				this.dataValue.BorderColor3DBase = value;
			}
		}

		#endregion BorderColor3DBase

		#region BorderAlpha

		/// <summary>
		/// Returns or sets the alpha transparency level when blending this object's 
		/// border with the background color of what it is being painted onto.  
		/// If the source is fully transparent then the destination won't be affected 
		/// by this object at all. If this object is Opaque, then the destination will be 
		/// covered by this object's border. If the source is in-between. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when property is set to a value that is not a valid MonoAlpha.</exception>
		public override MonoAlpha BorderAlpha
		{
			get
			{
				// if bit is set and we have a resource, then its causing the prop
				// to be unset so get appropriate value from the resource
				//
				if (  null != this.resource && !this.ShouldSerializeBorderAlpha() )
					return (MonoAlpha)this.resource.GetPropertyValue( MonoAppearancePropFlags.BorderAlpha, this.dataValue.BorderAlpha );

				return this.dataValue.BorderAlpha;
			}

			set
			{
				// only validate if its a known MonoAlpha
				//
				if ( !System.Enum.IsDefined( typeof( MonoAlpha ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.BorderAlpha = value;
			}
		}

		#endregion // BorderAlpha	

		#region TextTrimming

		/// <summary>
		/// Specifies how text will be trimmed by default if there is not enough space to display the specified text. Used by grids to determine how cell values will be trimmed if they are too long to fit in the cell. The Trimming value controls how the text will be trimmed. Can be set to 'None' so text will flow to the next line but it will not be trimmed if it is too long. If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override MonoTextTrimming TextTrimming
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeTextTrimming() )
					return (MonoTextTrimming)this.resource.GetPropertyValue( MonoAppearancePropFlags.TextTrimming, this.dataValue.TextTrimming );

				return this.dataValue.TextTrimming;
			}

			set
			{
				if ( !System.Enum.IsDefined( typeof( MonoTextTrimming ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.TextTrimming = value;
			}
		}

		#endregion TextTrimming

		#region TextHAlign

		/// <summary>
		/// Returns or sets the horizontal alignment of the text. If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override MonoHAlign TextHAlign
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeTextHAlign() )
					return (MonoHAlign)this.resource.GetPropertyValue( MonoAppearancePropFlags.TextHAlign, this.dataValue.TextHAlign );

				return this.dataValue.TextHAlign;
			}

			set
			{
				if ( !System.Enum.IsDefined( typeof( MonoHAlign ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.TextHAlign = value;
			}
		}

		#endregion TextHAlign

		#region TextVAlign

		/// <summary>
		/// Returns or sets the vertical alignment of the text. If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override MonoVAlign TextVAlign
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeTextVAlign() )
					return (MonoVAlign)this.resource.GetPropertyValue( MonoAppearancePropFlags.TextVAlign, this.dataValue.TextVAlign );

				return this.dataValue.TextVAlign;
			}

			set
			{
				if ( !System.Enum.IsDefined( typeof( MonoVAlign ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.TextVAlign = value;
			}
		}

		#endregion TextVAlign

		#region ImageHAlign

		/// <summary>
		/// Returns or sets the horizontal alignment of the image. If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override MonoHAlign ImageHAlign
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeImageHAlign() )
					return (MonoHAlign)this.resource.GetPropertyValue( MonoAppearancePropFlags.ImageHAlign, this.dataValue.ImageHAlign );

				return this.dataValue.ImageHAlign;
			}

			set
			{
				if ( !System.Enum.IsDefined( typeof( MonoHAlign ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.ImageHAlign = value;
			}
		}

		#endregion ImageHAlign

		#region ImageVAlign

		/// <summary>
		/// Returns or sets the vertical alignment of the image. If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override MonoVAlign ImageVAlign
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeImageVAlign() )
					return (MonoVAlign)this.resource.GetPropertyValue( MonoAppearancePropFlags.ImageVAlign, this.dataValue.ImageVAlign );

				return this.dataValue.ImageVAlign;
			}

			set
			{
				if ( !System.Enum.IsDefined( typeof( MonoVAlign ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.ImageVAlign = value;
			}
		}

		#endregion ImageVAlign

		#region FontData

		/// <summary>
		/// Returns or sets the font properties object.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		public override MonoFontData FontData
		{
			get
			{
				return this.dataValue.FontData;
			}
		}

		#endregion FontData

		#region Cursor

		/// <summary>
		/// Returns or sets the cursor to be displayed. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		public override MonoCursor Cursor
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeCursor() )
					return (MonoCursor)this.resource.GetPropertyValue( MonoAppearancePropFlags.Cursor, this.dataValue.Cursor );

				return this.dataValue.Cursor;
			}

			set
			{
				this.dataValue.Cursor = value;
			}
		}

		#endregion Cursor

		#region Image

		/// <summary>
		/// Returns or sets the image to be displayed. Can be a relative image index in an image list or a type of key 
		/// index into a dictionary of images if the owner of these appearances supports such a dictionary by exposing 
		/// an Images property, e.g. the UltraPictureBox or UltraStatusBar. If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		[ TypeConverter( typeof( MonoAppearance.AppearanceImageTypeConverter ) ) ]
		public override System.Drawing.Image Image
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeImage() )
					return (System.Drawing.Image)this.resource.GetPropertyValue( MonoAppearancePropFlags.Image, this.dataValue.Image );

				return (System.Drawing.Image)this.dataValue.Image;
			}

			set
			{
				this.dataValue.Image = value;

				// Image is the only property setter in this class that raises a change
				// notification itself.
				this.NotifyPropChange( MonoAppearancePropIds.Image );
			}
		}

		#endregion Image

		#region ImageInternal

		internal override object ImageInternal
		{
			get
			{
				// Returns the raw stored value and bypasses the style resource. It is typed as
				// object because the stored image may be something other than an Image, for
				// example an image list index.
				return this.dataValue.Image;
			}
		}

		#endregion ImageInternal

		#region ImageAlpha

		/// <summary>
		/// Returns or sets the alpha transparency level when blending the image being 
		/// displayed by this object with the background color of what it is being painted onto.  
		/// If the image is fully transparent then the destination won't be affected by this object 
		/// at all. If the image is Opaque, then the destination will be covered by this object's Image. 
		/// If the image is in-between. If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override MonoAlpha ImageAlpha
		{
			get
			{
				if (  null != this.resource && !this.ShouldSerializeImageAlpha() )
					return (MonoAlpha)this.resource.GetPropertyValue( MonoAppearancePropFlags.ImageAlpha, this.dataValue.ImageAlpha );

				return this.dataValue.ImageAlpha;
			}

			set
			{
				// only validate if its a known MonoAlpha
				//
				if ( !System.Enum.IsDefined( typeof( MonoAlpha ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.ImageAlpha = value;
			}
		}

		#endregion ImageAlpha

		#region ImageBackground

		/// <summary>
		/// Returns or sets the background image to be displayed. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		public override Image ImageBackground
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeImageBackground() )
					return (Image)this.resource.GetPropertyValue( MonoAppearancePropFlags.ImageBackground, this.dataValue.ImageBackground );

				return this.dataValue.ImageBackground;
			}

			set
			{
				this.dataValue.ImageBackground = value;
			}
		}

		#endregion ImageBackground

		#region ImageBackgroundAlpha

		/// <summary>
		/// Returns or sets the alpha transparency level when blending an object's background 
		/// image is being displayed with the background color of what it is being painted onto.  
		/// If the image is fully transparent then the destination won't be affected by this 
		/// object at all. If the image is Opaque, then the destination will be covered by 
		/// this object's background image. If the image is in-between. If set is via property setters. 
		/// If get, the resource values would take the preference.
		/// </summary>
		public override MonoAlpha ImageBackgroundAlpha
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeImageBackgroundAlpha() )
					return (MonoAlpha)this.resource.GetPropertyValue( MonoAppearancePropFlags.ImageBackgroundAlpha, this.dataValue.ImageBackgroundAlpha );

				return this.dataValue.ImageBackgroundAlpha;
			}

			set
			{
				// only validate if its a known MonoAlpha
				//
				if ( !System.Enum.IsDefined( typeof( MonoAlpha ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.ImageBackgroundAlpha = value;
			}
		}
		
		#endregion ImageBackgroundAlpha

		#region ImageBackgroundOrigin

		/// <summary>
		/// Returns or sets a value indicating how a background image is to be positioned, relative to the container, if one has been supplied for the object. 
		/// If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override MonoImageBackgroundOrigin ImageBackgroundOrigin
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeImageBackgroundOrigin() )
					return (MonoImageBackgroundOrigin)this.resource.GetPropertyValue( MonoAppearancePropFlags.ImageBackgroundOrigin, this.dataValue.ImageBackgroundOrigin );

				return this.dataValue.ImageBackgroundOrigin;
			}

			set
			{
				// only validate if its a known MonoImageBackgroundOrigin
				//
				if ( !System.Enum.IsDefined( typeof( MonoImageBackgroundOrigin ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.ImageBackgroundOrigin = value;
			}
		}

		#endregion ImageBackgroundOrigin

		#region ImageBackgroundStyle

		/// <summary>
		/// Returns or sets a value indicating how a background image is to be drawn if one has been supplied for the object, 
		/// including how it will be aligned, stretched, tiled or scaled. 
		/// If set is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override MonoImageBackgroundStyle ImageBackgroundStyle
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeImageBackgroundStyle() )
					return (MonoImageBackgroundStyle)this.resource.GetPropertyValue( MonoAppearancePropFlags.ImageBackgroundStyle, this.dataValue.ImageBackgroundStyle );

				return this.dataValue.ImageBackgroundStyle;
			}

			set
			{
				// only validate if its a known MonoImageBackgroundStyle
				//
				if ( !System.Enum.IsDefined( typeof( MonoImageBackgroundStyle ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.ImageBackgroundStyle = value;
			}
		}

		#endregion ImageBackgroundStyle

		#region AlphaLevel

		/// <summary>
		/// Returns or sets a value indicating how much alpha blending (transparency) to be used with the non-client area 
		/// (i.e. the area where scrollbars appear) of a Grid, Editor or ValueList control. Valid values range from 0 for 
		/// fully transparent to 255 which is fully opaque. If set is via property setters. If get, the resource values 
		/// would take the preference.
		/// </summary>
		public override short AlphaLevel
		{
			get
			{
				// if bit is set and we have a resource, then its causing the prop
				// to be unset so get appropriate value from the resource
				//
				if (  null != this.resource && !this.ShouldSerializeAlphaLevel() )
					return (short)this.resource.GetPropertyValue( MonoAppearancePropFlags.AlphaLevel, this.dataValue.AlphaLevel );

				return this.dataValue.AlphaLevel;
			}

			set
			{
				this.dataValue.AlphaLevel = value;
			}
		}

		#endregion // AlphaLevel

		#region ThemedElementAlpha

		/// <summary>
		/// Returns or sets the ThemeAlpha
		/// </summary>
		public override MonoAlpha ThemedElementAlpha
		{
			get
			{
				// if bit is set and we have a resource, then its causing the prop
				// to be unset so get appropriate value from the resource
				//
				if (  null != this.resource && !this.ShouldSerializeThemedElementAlpha() )
					return (MonoAlpha)this.resource.GetPropertyValue( MonoAppearancePropFlags.ThemedElementAlpha, this.dataValue.ThemedElementAlpha );

				return this.dataValue.ThemedElementAlpha;
			}

			set
			{
				// only validate if its a known MonoAlpha
				//
				if ( !System.Enum.IsDefined( typeof( MonoAlpha ), ( object ) value ) )
					throw new ArgumentException( );

				this.dataValue.ThemedElementAlpha = value;
			}
		}

		#endregion ThemedElementAlpha

		#region HasFontData

		/// <summary>
		/// Gets a value indicating whether the FontData property has been set.
		/// </summary>
		public override bool HasFontData
		{
			get
			{
				// True when the font is set locally, or when a style resource exists and defines
				// font data.
				if ( dataValue.HasFontData )
					return true;

				if ( null != this.resource )
					return this.resource.HavePropertiesBeenSet( MonoAppearancePropFlags.FontData );

				return false;
			}
		}

		#endregion HasFontData

		#region ImageBackgroundStretchMargins

		/// <summary>
		/// Returns or sets the edge size of the image to be considered when stretch drawing semi-transparent images. 
		/// You specify 4 edge sizes in one shot: Left, Top, Right and Bottom.
		/// </summary>
		public override MonoImageBackgroundStretchMargins ImageBackgroundStretchMargins
		{
			get
			{
				if ( null != resource && !ShouldSerializeImageBackgroundStretchMargins() )
					return (MonoImageBackgroundStretchMargins)resource.GetPropertyValue( MonoAppearancePropFlags.ImageBackgroundStretchMargins, dataValue.ImageBackgroundStretchMargins );

				return this.dataValue.ImageBackgroundStretchMargins;
			}

			set
			{
                dataValue.ImageBackgroundStretchMargins = value;
			}
		}

		#endregion ImageBackgroundStretchMargins

		#region NonDefaultSettings

		/// <summary>
		/// Returns a MonoAppearancePropFlags listing which properties have non-default settings.
		/// </summary>
        [
            DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
            Browsable( false ),
            EditorBrowsable( EditorBrowsableState.Advanced )
        ]
		public override MonoAppearancePropFlags NonDefaultSettings
		{
			get
			{
				return this.dataValue.NonDefaultSettings;

			}
		}

		#endregion // NonDefaultSettings

		#region ImageBackgroundDisabled

		/// <summary>
		/// Returns or sets the background image to be displayed when the control is disabled. If set 
		/// is via property setters. If get, the resource values would take the preference.
		/// </summary>
		public override Image ImageBackgroundDisabled
		{
			get
			{
				if ( null != this.resource && !this.ShouldSerializeImageBackgroundDisabled() )
					return (Image)this.resource.GetPropertyValue( MonoAppearancePropFlags.ImageBackgroundDisabled, this.dataValue.ImageBackgroundDisabled );

				return this.dataValue.ImageBackgroundDisabled;
			}

			set
			{
				this.dataValue.ImageBackgroundDisabled = value;
			}
		}

		#endregion ImageBackgroundDisabled

		#region StyleLibraryName

		/// <summary>
		/// Returns or sets the name of the library to load a resource (appearance) from.
		/// </summary>
		public override string StyleLibraryName 
		{ 
			get
			{
				// With no style resource there is no library, so the name reads as null.
				if ( this.resource == null )
					return null;
				return this.resource.LibraryName;
			}

			set
			{
				// Setting the current value is a no-op and raises no notification. Because of
				// this, setting null when no resource exists never creates one.
				if ( value == StyleLibraryName )
					return;

				// The resource is created lazily on the first real name assignment. It is shared
				// by both name properties.
				if ( this.resource == null )
					this.resource = new MonoStyleResource( );

				this.resource.LibraryName = value;
				this.NotifyPropChange( MonoAppearancePropIds.StyleLibraryName );
			}
		}

		#endregion //StyleLibraryName

		#region StyleResourceName

		/// <summary>
		/// Returns or sets the name of the appearance in the given style library.
		/// </summary>
		public override string StyleResourceName 
		{ 
			get
			{
				if ( this.resource == null )
					return null;
				return this.resource.ResourceName;
			}

			set
			{
				// Same rules as StyleLibraryName: unchanged values are ignored, and the resource
				// is created on the first real assignment.
				if ( value == StyleResourceName )
					return;

				if ( this.resource == null )
					this.resource = new MonoStyleResource( );

				this.resource.ResourceName = value;
				this.NotifyPropChange( MonoAppearancePropIds.StyleResourceName );
			}
		}

		#endregion //StyleResourceName

		#region Resource

		/// <summary>
		/// Internal use only - for technical support
		/// </summary>
		internal MonoStyleResource Resource
		{
			get
			{
				return this.resource;
			}
		}

		#endregion //Resource

		#region Constructor Methods

        /// <summary>
		///  Version of MonoAppearance constructor that does not initialize any properties
		/// </summary>
		public MonoAppearance( )
		{
			this.dataValue.Owner = this;
		}

		/// <summary>
		///  Version of MonoAppearance constructor that initializes its data from a copy of the specified data.
		/// </summary>
		/// <param name="sourceData">The data to copy.</param>
		public MonoAppearance( ref MonoAppearanceData   sourceData )
		{
			this.dataValue = sourceData.Clone();
			this.dataValue.Owner = this;
		}

		/// <summary>
		///  Version of MonoAppearance constructor that initializes the key and id used to identify the object.
		/// </summary>
		/// <param name="key">The Key used to reference the object in a collection of objects and can be used to create a stock object that can be shared by objects.</param>
		public MonoAppearance( string key ) : base( key )
		{
			this.dataValue.Owner = this;
		}

		/// <summary>
		///  Version of MonoAppearance constructor that initializes the key and id used to identify the object.
		/// </summary>
		/// <param name="key">The Key used to reference the object in a collection of objects and can be used to create a stock object that can be shared by objects.</param>
		/// <param name="id">The internal Id of an uncreated Owner collection object. Typically only used by UI constructors. The final owner collection object will either assign a second id 
		/// or if an InternelID is assigned Ids will be shared by all objects of the like type that are assigned to any owner collection.</param>
		public MonoAppearance( string key, int id ) : base( key, id )
		{
			this.dataValue.Owner = this;
		}

		/// <summary>
		///  Version of MonoAppearance constructor that initializes the internal Id of an uncreated
		///  Owner collection object.
		/// </summary>
		/// <param name="id">The internal Id of an uncreated Owner collection object. Typically only used by UI constructors. The final owner collection object will either assign a second id 
		/// or if an InternelID is assigned Ids will be shared by all objects of the like type that are assigned to any owner collection.</param>
		public MonoAppearance( int id ) : base( id )
		{
			this.dataValue.Owner = this;
		}
        /// <summary>
        /// Deserialization ctor
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected MonoAppearance(SerializationInfo info, StreamingContext context)
        {	
		}
		#endregion Constructor Methods		

		#region ShouldSerialize

		/// <summary>
		/// Returns true if any of the object's properties have been modified so that 
		/// code genertors of IDEs will create code to restore the object. Should not 
		/// be used by applications unless the intent is to generate code.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public override bool ShouldSerialize( )
		{
			// Always true, so designers always emit code for this object, whether or not any
			// property differs from its default.
			return true;
		}

		#endregion ShouldSerialize

		#region OnFontDataCreated

		/// <summary>
		/// Keeps exactly one subscription, to the font data object currently held by the data. If
		/// the font data was dropped or replaced since it was hooked, the old object is unhooked
		/// first and the new one is hooked.
		/// </summary>
		internal void OnFontDataCreated( )
		{
			// If we already are hooked in, unhook since we have to re-get the font 
			// data we are watching cause of the typecatagory
			//
			if( this.fontPropChangeHooked )
			{
				bool fontDataChanged = false;
				// Font data that no longer exists counts as a change, so the stale hook is
				// released.
				if ( !this.dataValue.HasFontDataBeenCreated )
				{
					fontDataChanged = true;
				}
				else if ( this.dataValue.HasFontDataBeenCreated && this.dataValue.FontData != this.hookedFontData )
				{
					fontDataChanged = true;
				}

				// The following code unhooks the old font data if the font has been cloned
				// and hooks in the new font data to maintain the link.
				//
				if ( fontDataChanged )
				{	
					// Verify that the instance is ours
					//
					if ( this.hookedFontData.Owner == this )
						this.hookedFontData.Owner = null;

					// Removal matches by target and method, so a new delegate instance removes the
					// earlier subscription.
					this.hookedFontData.SubObjectPropChanged -= new SubObjectPropChangeEventHandler( OnSubObjectPropChanged );
					this.hookedFontData = null;
					this.fontPropChangeHooked = false;
				}
			}

			// Hook in the font data object so we can pass on changes as our own
			//
			if ( this.fontPropChangeHooked || !this.dataValue.HasFontDataBeenCreated )
				return;
		
			// Past the early return, font data exists and nothing is hooked, so this hooks exactly
			// once.
			this.fontPropChangeHooked = true;

			// Create and hook the hooked data's owner so this instance can 
			// be determined
			//
			this.hookedFontData = this.dataValue.FontData;
			// Owner marks the font data as belonging to this appearance. The unhook path clears
			// Owner only while it still points here.
			this.hookedFontData.Owner = this;
			this.dataValue.FontData.SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );		
		}

		#endregion OnFontDataCreated

		#region OnSubObjectPropChanged

		/// <summary>
		/// Raises the SubObjectPropChanged event.
		/// </summary>
		/// <param name="propChange">Event arguments</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			// Verify that the message is for our font data only - note that there 
			// is a chance that HasFontDataBeenCreated is false so we still get lose
			// ourselves so we check for that as well 
			//
			if ( !this.dataValue.HasFontDataBeenCreated || propChange.Source != this.dataValue.FontData )
				return;

			// Font changes are forwarded as a FontData change of this appearance, carrying along
			// the original change info.
			this.NotifyPropChange( MonoAppearancePropIds.FontData, propChange );
		}

		#endregion OnSubObjectPropChanged

		#region Clone

		/// <summary>
		/// Creates a clone of the this MonoAppearance. IMPORTANT: A FontData reference should only be hooked into 
		/// one parent control or object at a time. The cloned object for this reason will have its own FontData object. 
		/// You can over-ride this behavior and copy the data and related references by making a call to the 
		/// MemberwiseClone() method.
		/// </summary>
		/// <returns>Returns a clone of the current object instance. IMPORTANT: The clone is not hooked into any controls.</returns>
		public override object Clone()
		{
			// Does not copy the internal ID, so the clone receives its own ID when it is first
			// added to a collection.
			return Clone( false );
		}
	    
		internal MonoAppearance Clone( bool copyId )
		{
			// Created empty, then its data is replaced. Initialize below repoints the copied
			// data's owner to the clone, so the copy does not refer back to this instance.
			MonoAppearance clone = new MonoAppearance();

			// copy the data
			//
			clone.dataValue = this.dataValue.Clone();

			// The resource is cloned so the clone's style names can change independently of this
			// appearance.
			if ( this.resource != null )
				clone.resource = this.resource.Clone();

			// clone the font
			//
			if ( this.dataValue.HasFontData )
			{
				// clone the grid's font data - note we're using the public
				// property so it has a chance to get re-created
				//
				clone.Initialize( clone, this.FontData.Clone() );
			}
			else
			{
				// since the user may unset the font created it here
				//
				clone.Initialize( clone, null );

			}


			// Key and Tag are copied as they are. The internal ID is copied only when copyId is
			// true.
			clone.Key = this.Key;
			clone.tagValue = Tag;
			

			if ( copyId )
				clone.internalIDValue = this.internalIDValue;

			return clone;
			
		}
	    
		/// <summary>
		/// Sets the data owner and installs the given font data. Passing null leaves the clone
		/// without font data of its own.
		/// </summary>
		private void Initialize( MonoAppearance owner, MonoFontData fontData )
		{
			// sets the owner on the data object
			//
			this.dataValue.InternalSetOwner( owner );
            this.dataValue.InitializeFontData(fontData);
		}

		#endregion Clone

		#region ISerializable Members

        /// <summary>
        /// GetObjectData override
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
	    
		#endregion ISerializable Members

		#region ToString

		/// <summary>
		/// Returns the string equivalent of this object.
		/// </summary>
		public override string ToString( )
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder( );

			bool inCollection = false;
			string key = this.Key;

			// Only appearances in a collection print their key, for example Key: "Header". The
			// non-default property count follows in every case.
			if ( this.IndexInCollection >= 0 )
			{
				inCollection = true;
				if ( null != key && key.Length > 0 )
				{
					sb.Append( "Key: \"" );
					sb.Append( key );
					sb.Append( "\"" );
				}
				else
					sb.Append( "Key: \"\"" );
			}

			this.dataValue.AppendNonDefaultPropertyCount( sb, inCollection );


			return sb.ToString( );
		}


		#endregion ToString

		#region MergeData

		/// <summary>
		/// Returns the data for this appearance and an optional specified additional appearance. This is generally used when getting 
		/// final object data for applying to a display object. For example, a row in a grid may have several nested appearances that it needs
		/// to apply it final blended appearance. Row settings would first need to be applied and then appearances set they take preference.
		/// </summary>
		/// <param name="target">Returned adjusted with the data of this appearance object and an additional optional appearance to override this object.</param>
		/// <param name="requestedProps">A listing of which data properties are required to satisfy the requested blend operation.This is an filter bitmask of MonoAppearancePropFlags.</param>
		public override void MergeData( ref MonoAppearanceData   target, ref MonoAppearancePropFlags requestedProps )
		{
			MonoAppearanceData sourceData = this.dataValue;

            // This appearance's own values are merged first, so they take precedence over the
            // style resource merged afterwards.
            MonoAppearanceData.Merge(
				ref target, ref sourceData, ref requestedProps );
			
			// if we have a resource, then merge it
			//
			if ( this.resource == null )
				return;

			// let the resource override the preceding appearances
			//
			this.resource.MergeAppearance( ref target, ref requestedProps );
		}

		#endregion MergeData

		#region Reset

		/// <summary>
		/// Returns the properties of this object to their default values.
		/// </summary>
		[
			EditorBrowsable( EditorBrowsableState.Advanced )
		]
		public override void Reset()
		{
			// Note: objects can use this to clear a fontdata hook but not
			// if it was assinged by an object

			this.dataValue = new MonoAppearanceData();
			// The fresh data has no owner, so it has to be reassigned to keep the data linked to
			// this appearance.
			this.dataValue.Owner = this;

			// Make sure to dispose of the resource as well
            if (this.resource != null)
            {
                // The resource is disposed and dropped, so both style names read as null after a
                // reset, and getters return only local values.
                this.resource.Dispose();
                this.resource = null;
            }

			// fire prop changed for base setting
			//
			this.NotifyPropChange( MonoAppearancePropIds.Appearance );
        }

		#endregion Reset

		#region ShouldSerializeFontData

		/// <summary>
		/// Returns true if the FontData has been set so that it can be serialized.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public override bool ShouldSerializeFontData( )
		{
			// Only local font data counts here. Font data supplied by the style resource alone is
			// not serialized.
			return this.dataValue.HasFontData;
		}

		#endregion ShouldSerializeFontData

		#region ResetFontData

		/// <summary>
		/// Resets the FontData property to its default value.  After calling this method 
		/// the HasFontData property will return false.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public override void ResetFontData( )
		{
			this.dataValue.ResetFontData( );
		}

		#endregion ResetFontData

		#region GetImage

		/// <summary>
		/// Returns the image associated with this appearance from either the imagelist or from its Image property.
		/// </summary>
		/// <param name="imageList">The source of the image if this appearance's Image property contains an image index.</param>
		/// <returns>The image associated with this appearance or null if no image was available.</returns>
		public override Image GetImage( MonoImageList imageList )
		{
			object image = ( null != this.resource && !this.ShouldSerializeImage() )
				? this.resource.GetPropertyValue( MonoAppearancePropFlags.Image, this.dataValue.Image )
				: this.dataValue.Image;
			return MonoAppearanceData.GetImageFromImageList( image, imageList );
		}
        
		#endregion GetImage

		#region OnDispose

		/// <summary>
		/// The object has been removed from its collection and should clean itself up.
		/// </summary>
		protected override void OnDispose( )
		{
			// Checking HasFontDataBeenCreated first avoids touching FontData when none was
			// created, so disposal never creates a font data object just to unhook it.
			if ( this.dataValue.HasFontDataBeenCreated )
				this.dataValue.FontData.SubObjectPropChanged -= new SubObjectPropChangeEventHandler( OnSubObjectPropChanged );

			// Don't clear the font data as the reference may be shared by other objects
			// if it has been cached
			//
			this.dataValue.Owner = null;
		}

		#endregion OnDispose

		#region HasPropertyBeenSet

		/// <summary>
		/// Checks whether the specified property has previously been set. This can be useful against an object 
		/// like an appearance which can inherit from an ancestor appearance or a StyleResource and the developer 
		/// would like to know where a property value that is currently in use is being defined. This does not 
		/// include properties sourced from parent appearances that get merged, if applicable, with this appearance.
		/// </summary>
		/// <param name="requestedProp">A member of the MonoAppearancePropFlags enumeration identifying which property to check.</param>
		/// <returns>Returns True if the specified property has been set.</returns>
		public override bool HasPropertyBeenSet( MonoAppearancePropFlags requestedProp )
		{
			// Local settings are checked first. The style resource is asked only when the property
			// is not set locally.
			if ( this.dataValue.HasPropertyBeenSet( requestedProp ) )
				return true;

			if ( this.resource != null )
				return this.resource.HavePropertiesBeenSet( requestedProp );

			return false;
		}

		#endregion HasPropertyBeenSet

		#region HavePropertiesBeenSet

		/// <summary>
		/// Checks whether any of the specified properties has previously been set using a single call. This can be useful against an object 
		/// like an appearance which can inherit from an ancestor appearance or a StyleResource and the developer 
		/// would like to know where a property value that is currently in use is being defined. This does not 
		/// include properties sourced from parent appearances that get merged, if applicable, with this appearance.
		/// </summary>
		/// <param name="propertiesToCheck">A combination of MonoAppearancePropFlags enumeration members identifying which property to check.</param>
		/// <returns>Returns True if any of the specified properties has been set.</returns>
		public override bool HavePropertiesBeenSet( MonoAppearancePropFlags propertiesToCheck )
		{
			if ( this.dataValue.HavePropertiesBeenSet( propertiesToCheck ) )
				return true;

			if ( null != this.resource )
				return this.resource.HavePropertiesBeenSet( propertiesToCheck );

			return false;
		}

		#endregion HavePropertiesBeenSet

		#region CreateFont

		/// <summary>
		/// Creates a font object based upon the font properties in the appearance 
		/// from the family of the base font to be scaled. When fonts of different 
		/// sizes are used on a drawing surface, the lines have to be spaced relative 
		/// to the size of the font. This method is used to get the correctly sized font
		/// </summary>
		/// <param name="baseFont">The base font select a family from to compose any font style and size overrides.</param>
		/// <param name="scalingFactor"></param>
		/// <returns>A font object created by using the font properties of the appearance and the specified font object to 
		/// create the new font object with a font family and the specified scaling factor to size it.</returns>
		public override Font CreateFont( Font baseFont, float scalingFactor )
		{
			// The resource builds the font only when it defines font data. Otherwise the font
			// comes from the local data alone.
			if ( this.resource == null || !this.resource.HavePropertiesBeenSet( MonoAppearancePropFlags.FontData ) )
                return this.dataValue.CreateFont(baseFont, scalingFactor);

			return this.resource.CreateFont( baseFont, scalingFactor, this );
		}

		/// <summary>
		/// Creates a font object based upon the font properties in the appearance from the family of the base font.
		/// </summary>
		/// <param name="baseFont">The base font select a family from to compose any font style and size overrides.</param>
		/// <returns>A font object created by using the font properties of the appearance and the specified font object to create the new font object.</returns>
		public override Font CreateFont( Font baseFont )
		{
			if ( this.resource == null || !this.resource.HavePropertiesBeenSet( MonoAppearancePropFlags.FontData ) )
                return this.dataValue.CreateFont(baseFont);

			// A scaling factor of 1 means the font is built at its unscaled size.
			return this.resource.CreateFont( baseFont, 1, this );
		}

		#endregion CreateFont

		#region IDeserializationCallback.OnDeserialization
		void IDeserializationCallback.OnDeserialization(object sender)
		{
            // Event subscriptions are not restored by deserialization, so the font data hook is
            // rebuilt here. If the font data comes only from the resource and no local font data
            // was created, OnFontDataCreated returns without hooking.
            if (HasFontData)
                OnFontDataCreated();

			// Call the internal Deserialization callback every time.
                OnDeserialization(sender);
		}

		#endregion // IDeserializationCallback.OnDeserialization

		#region GetObjectData

        /// <summary>
        /// GetObjectData
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
        }

		#endregion // GetObjectData

		#region OnDeserialization

        /// <summary>
        /// OnDeserialization
        /// </summary>
        /// <param name="sender">Sender</param>
        protected virtual void OnDeserialization(object sender)
        { 
        }

		#endregion // OnDeserialization

		#region GetImageBackground

		/// <summary>
		/// Returns the image background for the type of state indicated.
		/// </summary>
		/// <param name="enabled">Indicated whether a enabled or disabled background is desired.</param>
		/// <returns>The enabled or disabled background as appropriate for teh state specified.</returns>
		public override Image GetImageBackground( bool enabled )
		{
			// Goes through the public properties, so values from the style resource are included
			// for both the enabled and the disabled image.
			return MonoAppearanceData.GetImageBackground( enabled, this.ImageBackground, this.ImageBackgroundDisabled );
		}

		#endregion // GetImageBackground

		#region class AppearanceTypeConverter

        /// <summary>
        /// Gets the type converter for MonoAppearance.
        /// </summary>
        public sealed class AppearanceTypeConverter : ExpandableObjectConverter
		{
			/// <summary>
			/// Initializes a new instance of the MonoAppearance.AppearanceTypeConverter class.
			/// </summary>
			public AppearanceTypeConverter( )
			{
			}

			/// <summary>
			/// Overridden. Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
			/// </summary>
			/// <param name="context">Provides a format context.</param>
			/// <param name="destinationType">A Type that represents the type you want to convert to.</param>
			/// <returns></returns>
			public override bool CanConvertTo( System.ComponentModel.ITypeDescriptorContext context, Type destinationType )
			{
				if ( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
					return true;
				return base.CanConvertTo( context, destinationType );
			}
	        
			/// <summary>
			/// Overridden. Actually converts the value object to the given destination type.
			/// </summary>
			/// <param name="context">Provides a format context.</param>
			/// <param name="culture">A CultureInfo object. If a null reference (Nothing in Visual Basic) is passed, the current culture is assumed.</param>
			/// <param name="value">The Object to convert.</param>
			/// <param name="destinationType">The Type to convert the value parameter to.</param>
			public override object ConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType )
			{
				// A null destination type is rejected before any conversion is attempted.
				if ( destinationType == null )
					throw new ArgumentNullException( "LE_ArgumentNullException_0" );
			
				// For design-time code generation, the converter picks the constructor that
				// matches the appearance's state: key and ID, ID only, key only, or none.
				if ( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) && value is MonoAppearance )
				{
					// handle special case at design time for cached appearances
					//
					MonoAppearance appearance = (MonoAppearance)value;
					// An empty key counts the same as no key.
					bool hasKey = appearance.Key != null && appearance.Key.Length > 0;
					// An ID of zero means no ID was assigned.
					bool hasId	= appearance.internalIDValue != 0;
					System.Reflection.ConstructorInfo info;
					
					// First try and find the constructor that matches the object's current state
					if( hasId && hasKey )
						info = value.GetType().GetConstructor(new Type[]{typeof(string), typeof(int)});
					else if( hasId )
						info = value.GetType().GetConstructor(new Type[]{typeof(int)});
					else if( hasKey )
						info = value.GetType().GetConstructor(new Type[]{typeof(string)});
					else
						info = value.GetType().GetConstructor(new Type[0]);
					
					// If the constructor is available, use it
					if( info != null )
					{
						if( hasId )
						{
							// Arguments are passed in the (string, int) order of the key-and-ID
							// constructor.
							if( hasKey )
								return new System.ComponentModel.Design.Serialization.InstanceDescriptor(info, new object[]{appearance.Key, appearance.InternalID}, false);
						}
						if( hasId )
						{
							return new System.ComponentModel.Design.Serialization.InstanceDescriptor(info, new object[]{appearance.InternalID}, false);
						}
						if( !hasKey )
							return new System.ComponentModel.Design.Serialization.InstanceDescriptor(info, new object[0], false);
						return new System.ComponentModel.Design.Serialization.InstanceDescriptor(info, new object[]{appearance.Key}, false);
					}
				}
				// Also reached when no matching constructor is found, or when the value is not a
				// MonoAppearance.
				return base.ConvertTo( context, culture, value, destinationType );
			}
		}
		#endregion class AppearanceTypeConverter
	    
		#region AppearanceImageTypeConverter Class	    
		/// <summary>
		/// Converts Appearance object.
		/// </summary>
		public sealed class AppearanceImageTypeConverter : System.Drawing.ImageConverter 
		{			
			/// <summary>
			/// Initializes a new instance of the MonoAppearance.AppearanceImageTypeConverter class.
			/// </summary>
			public AppearanceImageTypeConverter( )
			{		
			}
	        
			/// <summary>
			/// Overridden. Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
			/// </summary>
			/// <param name="context">Provides a format context.</param>
			/// <param name="destinationType">A Type that represents the type you want to convert to.</param>
			/// <returns></returns>
			public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
			{
				if ( destinationType == typeof(string))
					return true;
			
				return base.CanConvertTo(context,destinationType);
			}
	        
			/// <summary>
			/// Overridden. Actually converts the value object to the given destination type.
			/// </summary>
			/// <param name="context">Provides a format context.</param>
			/// <param name="culture">A CultureInfo object. If a null reference (Nothing in Visual Basic) is passed, the current culture is assumed.</param>
			/// <param name="value">The Object to convert.</param>
			/// <param name="destinationType">The Type to convert the value parameter to.</param>
			public override object ConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType )
			{
				if ( destinationType == null )
					throw new ArgumentNullException( "LE_ArgumentNullException_0" );

				if (destinationType == typeof(string) )
				{
					// A null image gets a fixed text and an int index gets a fixed literal. An
					// Image shows its runtime type name, for example Bitmap, and a string is
					// returned unchanged.
					if ( value == null )
						return "AppearanceImageConverter_None";

					if ( value is int ) // index
						return "AppearanceImageConverter_ImagelistIndexLiteral";
					if (value is Image)
					{
						return value.GetType().Name;
					}
					else if (value is string)
						return (value as string);
				
				}
				
				// Any other value, and any destination type other than string, falls back to the
				// image converter.
				return base.ConvertTo(context, culture, value, destinationType);
			}    
		}
		#endregion //AppearanceImageTypeConverter Class

		#region AppearanceCursorConverter Class
		/// <summary>
		/// Used during design-time to create the appearance cursor ui enabled string dropdown.
		/// </summary>
		public class AppearanceCursorConverter : MonoCursorConverter
		{
			/// <summary>
			/// Initializes a new instance of the AppearanceCursorConverter class.
			/// </summary>
			public AppearanceCursorConverter( )
			{
			}

			/// <summary>
			/// Overridden. Returns null if a zero length string is passed in. Otherwise calls the base class method with the string.
			/// </summary>
			/// <param name="context">Provides a format context.</param>
			/// <param name="culture">A CultureInfo object. If a null reference (Nothing in Visual Basic) is passed, the current culture is assumed.</param>
			/// <param name="value">The Object to convert.</param>
			public override object ConvertFrom( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value )
			{
				if ( value is string )
				{
					string cursorName = value as string;

					// Empty or whitespace-only text converts to null, meaning no cursor, instead
					// of being passed to the base converter.
					if ( cursorName.Trim().Length == 0 )
						return null;
				}

				return base.ConvertFrom( context, culture, value );
			}			    
		}
		#endregion AppearanceCursorConverter Class
	}

    #endregion MonoAppearance Class

}
