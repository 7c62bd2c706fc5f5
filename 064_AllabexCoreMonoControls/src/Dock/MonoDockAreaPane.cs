using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Dock
{
	/// <summary>
	/// A top-level dock area that sits at one edge or floats and is hosted by a single frame item.
	/// </summary>
	public class MonoDockAreaPane : MonoDockableGroupPane
	{
		private const DockedLocation DockedLocationDefault = DockedLocation.DockedTop;
		/// <summary>
		/// (-1, -1) marks a location or size that has not been set.
		/// </summary>
		internal static readonly Point FloatingLocationDefault = new Point(-1, -1);
		private static readonly Size UnfilledSizeDefault = new Size(-1, -1);

		private Guid m_dockedBefore;
		private Widgets.DockItem m_dockItem;
		private Point m_floatingLocation = FloatingLocationDefault;
		private Size m_unfilledSize = UnfilledSizeDefault;

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="MonoDockAreaPane"/> class.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="internalId">The internal id.</param>
		public MonoDockAreaPane(DockedLocation location, Guid internalId) : base(internalId, Guid.Empty, -1, Guid.Empty, -1)
		{
			// Only this constructor checks the location; the key-based constructors accept any
			// value.
			if (!Enum.IsDefined(typeof(DockedLocation), location))
				throw new InvalidEnumArgumentException("location", (int)location, typeof(DockedLocation));

			this.dockedLocation = location;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MonoDockAreaPane"/> class.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="key">The key.</param>
		public MonoDockAreaPane(DockedLocation location, string key) : base(key)
		{
			this.dockedLocation = location;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="MonoDockAreaPane"/> class.
		/// </summary>
		/// <param name="location">The location.</param>
		public MonoDockAreaPane(DockedLocation location) : this(location, string.Empty)
		{
			
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="MonoDockAreaPane"/> class.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="manager">The manager.</param>
		internal MonoDockAreaPane(DockedLocation location, MonoDockManager manager) : this(location)
		{
			if (manager != null) InitControl (manager);
		}
		#endregion Constructors

		/// <summary>
		/// Gets the docked state.
		/// </summary>
		/// <value>The docked state.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public DockedLocation DockedLocation
		{
			get { return dockedLocation; }
		}

		private DockedLocation dockedLocation = DockedLocation.DockedTop;

		/// <summary>
		/// Gets or sets the floating location.
		/// </summary>
		/// <value>The floating location.</value>
		public Point FloatingLocation
		{
			get { return m_floatingLocation; }
			set
			{
				if( value == m_floatingLocation )
					return;

				m_floatingLocation = value;
			}
		}

		internal Widgets.DockItem DockItem
        {
		    get { return m_dockItem; }
		    set
            {
               if(m_dockItem != value)
               {
                   m_dockItem = value;
               }
		    }
		}



		/// <summary>
		/// Gets or sets the docked before GUID.
		/// </summary>
		/// <value>The docked before GUID.</value>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
		public Guid DockedBefore
		{
			get { return m_dockedBefore; }
			set
			{
				m_dockedBefore = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the unfilled.
		/// </summary>
		/// <value>The size of the unfilled.</value>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
		public Size UnfilledSize
		{
			get { return m_unfilledSize; }
			set
			{
				m_unfilledSize = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is fill pane.
		/// </summary>
		/// <value><c>true</c> if this instance is fill pane; otherwise, <c>false</c>.</value>
		[ Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public bool IsFillPane
		{
			get
			{
				// Any area attached to a manager counts as the fill pane.
				if( base.Manager == null )
					return false;

				return true;
			}
		}
		
		internal bool RequiresSplitterBar
		{
			get
			{
				// Only docked areas need a splitter; floating areas do not.
				return !(this.DockedState == DockedState.Floating);
			}
		}

		/// <summary>
		/// Resets the floating location.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public void ResetFloatingLocation()
		{
		}

		/// <summary>
		/// Indicates whether the <see cref="UnfilledSize"/>
		/// property should be persisted.
		/// </summary>
		/// <returns>If true then property will be persisted.</returns>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected bool ShouldSerializeUnfilledSize()
		{
			// The default (-1, -1) size is left out of serialized output.
			return this.m_unfilledSize != UnfilledSizeDefault;
		}

		/// <summary>
		/// Resets the property value to its default.
		/// </summary>
		internal void ResetUnfilledSize()
		{
			this.UnfilledSize = UnfilledSizeDefault;
		}

		/// <summary>
		/// Resets this instance.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public override void Reset()
		{
			base.Reset();
			this.ResetFloatingLocation();
		}

		public override string ToString()
		{
			if( !string.IsNullOrEmpty(this.Key) )
				return string.Format("DockAreaPane ({0}) - {1}", this.DockedLocation, this.Key);
			else
				return string.Format("DockAreaPane - {0}", this.DockedLocation);
		}

		protected internal override bool CanParent(MonoDockablePaneBase pane)
		{
			// An area never holds itself, another area, or null.
			if( pane == this || pane is MonoDockAreaPane || pane == null )
				return false;

			return true;
		}

		#region DockedLocation <-> DockStyle Conversions
		internal static MonoDockStyle DockedLocationToDockStyle(DockedLocation location)
		{
			switch( location )
			{
				case DockedLocation.DockedBottom:
					return MonoDockStyle.Bottom;

				case DockedLocation.DockedLeft:
					return MonoDockStyle.Left;

				case DockedLocation.DockedRight:
					return MonoDockStyle.Right;

				case DockedLocation.DockedTop:
					return MonoDockStyle.Top;

				default:
					// Unmapped locations, including Floating, become Fill.
					return MonoDockStyle.Fill;
			}
		}

		internal static DockedLocation DockStyleToDockedLocation(MonoDockStyle style)
		{
			switch( style )
			{
				case MonoDockStyle.Bottom:
					return DockedLocation.DockedBottom;

				case MonoDockStyle.Left:
					return DockedLocation.DockedLeft;

				case MonoDockStyle.Right:
					return DockedLocation.DockedRight;

				case MonoDockStyle.Top:
					return DockedLocation.DockedTop;

				default:
					// Unmapped styles, including Fill, become Floating.
					return DockedLocation.Floating;
			}
		}
		#endregion

		#region DockedLocation <-> DockedSide Conversions
		internal static DockedLocation DockedSideToDockedLocation(DockedSide side)
		{
			switch( side )
			{
				case DockedSide.Left:
					return DockedLocation.DockedLeft;

				case DockedSide.Right:
					return DockedLocation.DockedRight;

				case DockedSide.Bottom:
					return DockedLocation.DockedBottom;

				case DockedSide.Top:
					return DockedLocation.DockedTop;

				default:
					return DockedLocation.Floating;
			}
		}

		internal static DockedSide DockedLocationToDockedSide(DockedLocation location)
		{
			switch( location )
			{
				case DockedLocation.DockedLeft:
					return DockedSide.Left;

				case DockedLocation.DockedRight:
					return DockedSide.Right;

				case DockedLocation.DockedBottom:
					return DockedSide.Bottom;

				case DockedLocation.DockedTop:
					return DockedSide.Top;

				default:
					// Floating and other unmapped locations fall back to the right side.
					return DockedSide.Right;
			}
		}
		#endregion

		protected internal override MonoDockablePaneBase CreateNewPane()
		{
			// The copy keeps the location but gets a new, empty key.
			return new MonoDockAreaPane(this.dockedLocation);
		}

		protected internal override void InitializeFrom(MonoDockablePaneBase source,
			PropertyCategories categories)
		{
			// A None category copies nothing.
			if( categories == PropertyCategories.None )
				return;

			base.InitializeFrom(source, categories);
		}
	}
}
