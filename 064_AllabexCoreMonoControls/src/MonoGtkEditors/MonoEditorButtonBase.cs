using System;
using Allabex.Core.MonoControls.Shared;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// This is the keyed base for all editor buttons. It carries lazily created appearance and
	/// image list objects, the owning editor, and the Click event.
	/// </summary>
	public class MonoEditorButtonBase : KeyedSubObjectBase, ICloneable, IImageListProvider
	{
		private MonoImageList imagelist;
		private MonoAppearanceHolder appearanceHolder;
		private MonoEmbeddableEditorBase editor;
		private MonoAppearancesCollection appearances;

		public event MonoEditorButtonEventHandler Click;

		/// <summary>
		/// Returns the embeddable editor that contains the button (read only)
		/// </summary>
		[Browsable( false )]
		public MonoEmbeddableEditorBase Editor
		{
			get
			{
				return this.editor;
			}
		}

		/// <summary>
		/// Returns or sets the object which determines the appearance settings for the object
		/// </summary>
		/// <remarks>
		/// <p class="body">Returns or sets the object which determines the appearance settings for the object. This is one of the properties associated with the MonoAppearanceholder type. The values of the appearance properties are returned and set through an appearance object which this property returns. The HasAppearance property can be used to determine if a appearance object has been created.</p>
		/// <p class="note"><b>Note: </b>This property is used to return or set a reference to the <see cref="MonoAppearanceBase">appearance</see> object. To return or set the appearance property for this object you need to perform two steps. First use the HasAppearance method to determine if an appearance object has been created.  Next either set the reference to the appearance object using this property (in order to return a reference you need to make sure the appearance object has been created by using the HasAppearance property). Then use the properties of the appearance object to return or set the individual appearance property values.</p>
		/// </remarks>
		/// <returns><see cref="MonoAppearanceBase"/></returns>
		public MonoAppearanceBase Appearance
		{
			get 
			{
				if ( this.appearanceHolder == null )
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				return this.appearanceHolder.Appearance; 
			}
			set 
			{
				// Assigning the appearance already held returns early, with no change
				// notification.
				if ( this.appearanceHolder!=null && this.appearanceHolder.HasAppearance && value == this.appearanceHolder.Appearance )
					return;

				if( this.appearanceHolder == null )
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				// The holder is hooked once, on creation, and every real change raises a
				// notification with the Appearance property id.
				this.appearanceHolder.Appearance = value; 
				this.NotifyPropChange((Enum)PropertyIds.Appearance); 
			}
		}

		/// <summary>
		/// Specifies whether ShouldSerialize should be called for the appearance
		/// </summary>
		public bool HasAppearance
		{
			// This is true as soon as the holder exists, even if it holds no appearance, because
			// reading Appearance creates the holder.
			get { return null != this.appearanceHolder; }
		}

		/// <summary>
		/// Collection of appearances that are shared with this and all child objects (read/write)
		/// </summary>
		public MonoAppearancesCollection Appearances
		{
			get 
			{ 
				return this.appearances; 
			}
			set
			{
				// Setting the same collection again is a no-op. Setting null is allowed and leaves
				// Appearances returning null.
				if (value == this.appearances) return;
				this.appearances = value;
			}
		}

		public MonoEditorButtonBase(string key) 
			: base(key)
		{
			appearances = new MonoAppearancesCollection(this);
			Text = string.Empty;
			// Name starts equal to the key but is not kept in sync with it afterwards.
			Name = key;
		}

		/// <summary>
		/// Name of the button.
		/// </summary>
		public string Name { get; set; }	

		/// <summary>
		/// Text of the button. 
		/// </summary>
		public string Text { get; set; }	

		/// <summary>
		/// Width of the button. 
		/// </summary>
		public int Width { get; set; }	

		/// <summary>
		/// Height of the button. 
		/// </summary>	
		public int Height { get; set; }	

		/// <summary>
		/// Indicates that the button is displayed in the control.
		/// </summary>
		public bool Visible { get; set; }	

		/// <summary>
		/// Indicates that the button is enabled.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets a value if the button text should be treated as an image key.
		/// </summary>
		[DefaultValue(false)]
		public bool IsImage { get; set; }

		/// <summary>
		/// Gets an <see cref="MonoImageList"/>
		/// </summary>
		[Browsable(false)]
		public MonoImageList ImageList
		{
			get
			{
				// The image list is created on first access, so this never returns null.
				if(this.imagelist == null)
					this.imagelist = new MonoImageList();
				return this.imagelist;
			}
		}

		protected internal virtual void InitializeEditor( MonoEmbeddableEditorBase editor )
		{
			this.editor = editor;
		}

		public object Clone()
		{
			// The base Clone always returns null. Cloning has an effect only where a subclass
			// overrides it.
			return null;
		}

		internal void PerformClick()
		{
			// Click is raised with the button itself and no context.
			if (this.Click != null)
				this.Click(this, new MonoEditorButtonEventArgs(this));

		}
	}
}
