using System;
using System.Collections;
using Allabex.Core.MonoControls.AppStyling.Runtime;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Diagnostics;
using System.Security;

namespace Allabex.Core.MonoControls.AppStyling
{
	/// <summary>
	/// Contains information which defines a set of style, style component and shared object overrides for various RoleLibraries
	/// </summary>
	internal class MonoStyleSetInfo : MonoStyleInfoBase
	{
		/// <summary>
		/// This is a shared sentinel with a null owner. Create returns it for styleSet elements
		/// that have no name attribute.
		/// </summary>
		internal static readonly MonoStyleSetInfo Empty = new MonoStyleSetInfo(null);
		#region Private Vars
		private string								name;

		private MonoViewStyle						viewStyle;
		private MonoResolutionOrder					resolutionOrder;

		private MonoDefaultableBoolean				useOsThemes;
		private MonoDefaultableBoolean				useFlatMode;
		private MonoHeaderStyle						headerStyle;
		private MonoUIElementButtonStyle			buttonStyle;

		private string								basedOn;

		private string								unparsedValue;
		private object								owner;

		private MonoIGStringCollection				targetComponents;
		private Object checkBoxGlyphInfo;
		private Object radioButtonGlyphInfo;

		private object styleTable = null;
		private object componentStyleTable = null;
		private object sharedObjectTable = null;
		#endregion // Private Vars

		#region Constructor(s)

		internal MonoStyleSetInfo(Object owner)
			: this(owner, null)
			{ }
		
		internal MonoStyleSetInfo(Object owner, string name)
		{
			this.owner = owner;
			this.name = name;
		}
		#endregion // Constructor(s)

		#region Properties
		
		#region BasedOn
		/// <summary>
		/// Returns or sets the style library on which this style set is derived from.
		/// </summary>
		public string BasedOn 
		{
			get	{ return basedOn; }
			set	{ basedOn = value; }
		}
		#endregion // BasedOn

		#region IsEmpty
		/// <summary>
		/// Returns true if this is the 'Empty' style set
		/// </summary>
		public bool IsEmpty
		{
			// This is a reference comparison, so a clone of Empty is not itself empty.
			get	{ return Empty == this; }
		}
		#endregion //IsEmpty

		#region Name
		internal string Name
		{
			get => name;
			set
			{
				name = value;
			}
		}
		#endregion //Name

		#region Owner
		internal object Owner
		{
			get	{ return owner; }
		}
		#endregion //Owner

		#region ResolutionOrder
		/// <summary>
		/// Returns or sets the resolution order (for the purpose of precedence) for the instance of RoleLibrary on which this StyleSet resides. This controls the catgeories into which the style information is resolved for each RoleLibrary
		/// </summary>
		public MonoResolutionOrder ResolutionOrder
		{
			get { return this.resolutionOrder; }
			set { resolutionOrder = value; }
		}
		#endregion //ResolutionOrder

		#region ButtonStyle
		/// <summary>
		/// Gets/sets the ButtonStyle for the controls linked to this style set
		/// </summary>
		public MonoUIElementButtonStyle ButtonStyle
		{
			get	{ return this.buttonStyle; }
			set { buttonStyle = value; }
		}
		#endregion //ButtonStyle

		#region HeaderStyle
		/// <summary>
		/// Gets/sets the HeaderStyle for the controls linked to this style set
		/// </summary>
		public MonoHeaderStyle HeaderStyle
		{
			get	{ return this.headerStyle; }
			set { headerStyle = value; }
		}
		#endregion //HeaderStyle

		#region UseFlatMode
		/// <summary>
		/// Gets/sets whether to use flat mode for components that are determined by this style set
		/// </summary>
		public MonoDefaultableBoolean UseFlatMode
		{
			get { return this.useFlatMode; }
			set { useFlatMode = value; }
		}
		#endregion //UseFlatMode

		#region UseOsThemes
		/// <summary>
		/// Gets/sets whether to use Theme and Colors from the Operating System
		/// </summary>
		public MonoDefaultableBoolean UseOsThemes
		{
			get { return this.useOsThemes; }
			set { useOsThemes = value; }
		}
		#endregion //UseOsThemes

		#region ViewStyle
		/// <summary>
		/// Gets/sets the ViewStyle for the controls linked to this style set
		/// </summary>
		public MonoViewStyle ViewStyle
		{
			get	{ return this.viewStyle; }
			set { viewStyle = value; }
		}
		#endregion //ViewStyle

		#region CheckBoxGlyphInfo
		/// <summary>
		/// Gets/sets the image appearance information for the check box.
		/// </summary>
		public Object CheckBoxGlyphInfo
		{
			get { return this.checkBoxGlyphInfo; }
			set { this.checkBoxGlyphInfo = value; }
		}
		#endregion //CheckBoxGlyphInfo

		#region RadioButtonGlyphInfo
		/// <summary>
		/// Gets/sets the image appearance information for the radio button.
		/// </summary>
		public Object RadioButtonGlyphInfo
		{
			get { return this.radioButtonGlyphInfo; }
			set { this.radioButtonGlyphInfo = value; }
		}
		#endregion //RadioButtonGlyphInfo

		#region TargetComponents
		/// <summary>
		/// The collection is created on first access. Members that only need to know whether any
		/// targets exist read the field instead, so they don't allocate one.
		/// </summary>
		private MonoIGStringCollection TargetComponents
		{
			get
			{
				if (null == this.targetComponents)
					this.targetComponents = new MonoIGStringCollection();

				return this.targetComponents;
			}
		}
		#endregion //TargetComponents
		#endregion // Properties

		#region Methods

		#region AddTargetComponent
		internal void AddTargetComponent(string component)
		{
			// Duplicates are ignored, so each component appears at most once.
			if (this.TargetComponents.Contains(component))
				return;

			this.TargetComponents.Add(component);
		}
		#endregion //AddTargetComponent

		#region Clone
		/// <summary>
		/// This copies the scalar settings and the stored unparsed XML. Target components are not
		/// copied, so the clone starts with none.
		/// </summary>
		internal MonoStyleSetInfo Clone(Object owner)
		{
			MonoStyleSetInfo newStyleSet = new MonoStyleSetInfo(owner);

			newStyleSet.basedOn							= this.basedOn;
			newStyleSet.name							= this.name;
			newStyleSet.headerStyle						= this.headerStyle;
			newStyleSet.resolutionOrder					= this.resolutionOrder;
			
			// this will be lazily resolved without ensureparsed from parseinfo.loadoption + library so store what we got from load.
			newStyleSet.unparsedValue					= this.unparsedValue;

			newStyleSet.viewStyle						= this.viewStyle;
			newStyleSet.useOsThemes						= this.useOsThemes;
			newStyleSet.useFlatMode						= this.useFlatMode;
			newStyleSet.buttonStyle						= this.buttonStyle;
			newStyleSet.checkBoxGlyphInfo				= this.checkBoxGlyphInfo;
			newStyleSet.radioButtonGlyphInfo			= this.radioButtonGlyphInfo;
			
			return newStyleSet;
		}
		#endregion //Clone

		#region Create
		/// <summary>
		/// The reader must be positioned on a styleSet element. On return, the reader has moved
		/// past that element.
		/// </summary>
		internal static MonoStyleSetInfo Create(XmlReader reader, MonoStyleParseInfo parseInfo)
		{
			
			if (false == reader.MoveToAttribute("name"))
			{
				// if the element doesn't contain a name attribute, then ignore it and
				// use the empty instance
				reader.Skip();
				return MonoStyleSetInfo.Empty;
			}

			string name = reader.Value;
			// This resolves to the library of parseInfo, or to the owner of the style set it is
			// currently parsing.
			Object owner = parseInfo.Library;
			MonoStyleSetInfo newStyleSet = new MonoStyleSetInfo(owner, name);

			// Parse the attributes
			reader.MoveToFirstAttribute();
			do
			{
				if ("viewStyle" == reader.LocalName)
				{
					// A null result leaves the field at its zero default.
					Object value = parseInfo.ParseEnum(typeof(MonoViewStyle), reader.Value);
					if (null != value)
						newStyleSet.viewStyle = (MonoViewStyle)value;
				}
				else if ("resolutionOrder" == reader.LocalName)
				{
					Object value = parseInfo.ParseEnum(typeof(MonoResolutionOrder), reader.Value);
					if (null != value)
						newStyleSet.resolutionOrder = (MonoResolutionOrder)value;
				}
				else if ("headerStyle" == reader.LocalName)
				{
					Object value = parseInfo.ParseEnum(typeof(MonoHeaderStyle), reader.Value);
					if (null != value)
						newStyleSet.headerStyle = (MonoHeaderStyle)value;
				}
				else if ("buttonStyle" == reader.LocalName)
				{
					Object value = parseInfo.ParseEnum(typeof(MonoUIElementButtonStyle), reader.Value);
					if (null != value)
						newStyleSet.buttonStyle = (MonoUIElementButtonStyle)value;
				}
				else if ("name" == reader.LocalName)
					name = reader.Value;
				else if ("useOsThemes" == reader.LocalName)
					newStyleSet.useOsThemes = parseInfo.ParseDefaultableBool(reader.Value);
				else if ("useFlatMode" == reader.LocalName)
					newStyleSet.useFlatMode = parseInfo.ParseDefaultableBool(reader.Value);
			}
			while (reader.MoveToNextAttribute());

			// This is set so that parsing nested content resolves Library through this style set.
			// It is cleared below so the next element does not see a stale set.
			parseInfo.MonoStyleSet = newStyleSet;

			// The reader must return from the attributes to the element before IsEmptyElement is
			// tested.
			reader.MoveToElement();
			if (false == reader.IsEmptyElement)
			{
				switch (parseInfo.LoadOption)
				{
					case MonoStyleLoadOption.ValidateAndStore:
						{
							// The contents are parsed straight from the live reader. The nested
							// loop stops on the styleSet end tag, which is consumed here so the
							// caller's reader sits on the following node.
							LoadContents(newStyleSet, reader, parseInfo, false);

							if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "styleSet")
								reader.Read();
							break;
						}
					// ReadInnerXml also advances the reader past the end tag of the element.
					default:
						{
							// Store the inner XML as a string but don't parse it.
							newStyleSet.unparsedValue = reader.ReadInnerXml();
							// w/o the following, empty and null would mean different things
							// as one means to reparse as empty and the other lazily resolves
							// but w/o having empty nodes in the file to reparse 
							// otherwise they are equivalent.
							if (null != newStyleSet.unparsedValue && 0 == newStyleSet.unparsedValue.Length)
								newStyleSet.unparsedValue = null;
							else if (parseInfo.LoadOption == MonoStyleLoadOption.ValidateAndDiscard)
							{
								// This parses the stored text only to validate it. The parsed
								// contents are dropped again in LoadContents.
								LoadContents(newStyleSet, parseInfo, false);
							}
							else if (parseInfo.LoadOption == MonoStyleLoadOption.None)
							{
								LoadContents(newStyleSet, parseInfo, true);
								// parse any target components because when you call styleset.GetTargetComponents we need to know.
								// do not set newStyleSet.unparsedValue = null because lazy resolution should be able to occur
							}

							break;
						}
				}
			}
			else
				reader.Read();

			// This is cleared on both paths, so the parse info never refers to a style set after
			// its element is done.
			parseInfo.MonoStyleSet = null;

			return newStyleSet;
		}
        #endregion // Create

        #region GetBasedOnStyleSet
        internal MonoStyleSetInfo GetBasedOnStyleSet()
        {
            return null;
        }
        #endregion //GetBasedOnStyleSet

        #region GetComponentStyleCount and GetComponentStyleEnumerator
        internal int GetComponentStyleCount(bool ensureParsed)
        {
            // With ensureParsed true, any XML stored by a lazy load is parsed before the count is
            // taken.
            if (ensureParsed) EnsureParsed();

            return 0;
        }
        internal int GetComponentStyleCount()
        {
            return GetComponentStyleCount(true);
        }
        internal IDictionaryEnumerator GetComponentStyleEnumerator(bool ensureParsed)
        {
            if (ensureParsed) EnsureParsed();
            return null;
        }
        internal IDictionaryEnumerator GetComponentStyleEnumerator()
        {
            return GetComponentStyleEnumerator(true);
        }
        #endregion //GetComponentStyleCount
        
        #region GetStyleCount
        internal int GetStyleCount()
        {
            return GetStyleCount(true);
        }
        internal int GetStyleCount(bool ensureParsed)
        {
            return 0;
        }
        #endregion // GetStyleCount

        #region GetStyleEnumerator
        internal IDictionaryEnumerator GetStyleEnumerator()
        {
            return null;
        }

        #endregion // GetStyleEnumerator

        #region GetSharedObjectCount
        internal int GetSharedObjectCount()
		{
			return GetSharedObjectCount(true);
		}
		internal int GetSharedObjectCount(bool ensureParsed)
		{
			return 0;
		}
        #endregion // GetSharedObjectCount

        #region GetSharedObjectEnumerator
        internal IDictionaryEnumerator GetSharedObjectEnumerator()
        {
            return GetSharedObjectEnumerator(true);
        }

        internal IDictionaryEnumerator GetSharedObjectEnumerator(bool ensureParsed)
        {
            return null;
        }
        #endregion //GetSharedObjectEnumerator

        #region GetTargetComponents
        internal string[] GetTargetComponents()
        {
            // This goes through the TargetComponents property, so the collection is created when
            // none exists.
            return TargetComponents.ToArray();
        }
        #endregion //GetTargetComponents
        
        #region OnColorCategoryRenamed
        internal void OnColorCategoryRenamed(string oldName, string newName)
        {
        }
        #endregion // RenameColorCategory

        #region OnColorCategoryRemoved
        internal void OnColorCategoryRemoved(string name)
        {
        }
        #endregion //OnColorCategoryRemoved
        #region OnResourceRemoved
        internal void OnResourceRemoved(string resourceName)
        {
            
        }
        #endregion // OnResourceRemoved

        #region OnResourceRenamed
        // This gets called when a resource is renamed on the library. Since we aren't
        // caching the names, no action is necessary.
        internal void OnResourceRenamed(string oldName, string newName)
        {
        }
        #endregion // OnResourceRenamed

        #region RemoveAllTargetComponents
        internal void RemoveAllTargetComponents()
        {
            // The field is read directly, so no collection is allocated just to be cleared.
            if (null == this.targetComponents)
                return;
            targetComponents.Clear();
        }
		#endregion //RemoveAllTargetComponents
		#region RemoveComponentStyle
		internal void RemoveComponentStyle(string name)
		{
			// Stored XML must be parsed first, or the tables would not yet reflect the loaded
			// contents.
			this.EnsureParsed();
			
			if (null == this.componentStyleTable)
				return;
			
			// Removing a component style also removes that name from the target components.
			if (this.TargetComponents.Contains(name))
				this.RemoveTargetComponent(name);
		}
		#endregion //RemoveComponentStyle

		#region RemoveStyle
		internal void RemoveStyle(string name)
		{
			this.EnsureParsed();
			
			if (null == this.styleTable)
				return;
		}
		#endregion //RemoveStyle

		#region RemoveSharedObject
		internal void RemoveSharedObject(string name)
		{
			// this forces the shared resources to be parsed and loaded.
			this.EnsureParsed();

			if (null == this.sharedObjectTable)
				return;
		}
		#endregion //RemoveSharedObject

		#region RemoveTargetComponent
		internal void RemoveTargetComponent(string component)
		{
			// Removing a component that is not present does nothing.
			if (false == this.TargetComponents.Contains(component))
				return;

			this.TargetComponents.Remove(component);
		}
		#endregion //RemoveTargetComponent

		#region ShouldSerialize
		protected internal override bool ShouldSerialize(MonoStyleLibraryCategories categories)
		{
			// check all properties and contained collections for their
			// need to serialize their values
			if (
				this.viewStyle == 0 &&
				this.buttonStyle == 0 &&
				this.headerStyle == 0 &&
				this.resolutionOrder == 0 &&
				this.useFlatMode == 0 &&
				this.useOsThemes == 0 &&
				null == this.basedOn &&
				false == this.ShouldSerializeComponentStyles(categories) &&
				false == this.ShouldSerializeSharedObjects(categories) &&
				false == this.ShouldSerializeTargetComponents(categories) &&
				false == this.ShouldSerializeStyles(categories) &&
                null == this.checkBoxGlyphInfo &&
                null == this.radioButtonGlyphInfo
				)
				return false;

			return true;
		}
		#endregion //ShouldSerialize

		#region Save
		protected internal override void Save(MonoStyleSaveInfo saveInfo, string name)
		{
        }
		#endregion //Save

		#region ShouldSerializeComponentStyles
		internal bool ShouldSerializeComponentStyles(MonoStyleLibraryCategories options)
		{
			this.GetComponentStyleCount(true);

			return false;
		}
		#endregion //ShouldSerializeComponentStyles

		#region ShouldSerializeStyles
		internal bool ShouldSerializeStyles(MonoStyleLibraryCategories options)
		{
			return false;
		}
		#endregion //ShouldSerializeStyles

		#region ShouldSerializeSharedObjects
		internal bool ShouldSerializeSharedObjects(MonoStyleLibraryCategories options)
		{
			return false;
		}
		#endregion //ShouldSerializeSharedObjects

		#region ShouldSerializeTargetComponents
		internal bool ShouldSerializeTargetComponents(MonoStyleLibraryCategories options)
		{
			// Target components are written only when the list is non-empty and the StyleSets
			// category is requested.
			if (null != this.targetComponents && 
				0 < this.targetComponents.Count && 
				(options & MonoStyleLibraryCategories.StyleSets) != 0)
				return true;

			return false;
		}
		#endregion //ShouldSerializeTargetComponents

		#region VerifyCanChange
		/// <summary>
		/// Calls to this method are compiled away unless DEBUG is defined.
		/// </summary>
		[Conditional("DEBUG")]
		private void VerifyCanChange()
		{
			
		}
		#endregion //VerifyCanChange
		#region LoadContents
		private void EnsureParsed()
		{
			// This does nothing when no XML is stored, which is the case after a full parse or a
			// load without content.
			if (this.unparsedValue == null)
				return;

			// LoadOption None means CanThrowExceptions is false during lazy parsing. A full parse
			// clears unparsedValue, so later calls return at once.
			var parseInfo = new MonoStyleParseInfo(MonoStyleLoadOption.None, this.Owner);
			parseInfo.MonoStyleSet = this;

			MonoStyleSetInfo.LoadContents(this, parseInfo, false);
		}

		private static void LoadContents(MonoStyleSetInfo _monoStyleSet, MonoStyleParseInfo parseInfo, bool parseOnlyTargets)
		{
			// The stored text is inner XML with no styleSet wrapper. It is read as an element
			// fragment, which allows several top-level sibling elements.
			var context = new XmlParserContext(
				null,
				null,
				"styles",
				null,
				null,
				null,
				null,
				null,
				XmlSpace.None
			);

			// unparsedValue must be non-null here. Both callers check for that before calling.
			XmlTextReader reader = new XmlTextReader(_monoStyleSet.unparsedValue, XmlNodeType.Element, context);

			MonoStyleSetInfo.LoadContents(_monoStyleSet, reader, parseInfo, parseOnlyTargets);

			// ValidateAndDiscard drops what was parsed. A full parse clears the stored text so it
			// is not parsed twice. A targets-only parse keeps the text so lazy parsing can still
			// happen later.
			if (MonoStyleLoadOption.ValidateAndDiscard == parseInfo.LoadOption)
			{
				_monoStyleSet.DisposeContents();
			}
			else if (false == parseOnlyTargets)
			{
				_monoStyleSet.unparsedValue = null;
			}
		}

		private static void LoadContents(MonoStyleSetInfo _monoStyleSet, XmlReader reader, MonoStyleParseInfo parseInfo, bool parseOnlyTargets)
		{
			// if the style set is just an empty element, get outta here
			// If it was MoveToElement, reader.IsEmptyElement would be false, even if this was originally the empty element <styleSet/>.
			// This is because the position was set to the element node, regardless of whether it actually is an empty element. 
			// We need to test before moving to the <styleSet> element.
			if (reader.IsEmptyElement)
				return;

			reader.MoveToElement();

			bool skipRead = false;
			// When skipRead is set, the current node is handled again without reading. Any branch
			// that sets it must already have moved the reader on.
			while (true == skipRead || reader.Read())
			{
				skipRead = false;
				// A fragment reader has no styleSet end tag, so for stored XML the loop ends when
				// Read returns false.
				if (XmlNodeType.Element == reader.NodeType)
				{
					// Target component elements are handled even when parseOnlyTargets is true.
					if ("targetComponents" == reader.LocalName || "targetComponent" == reader.LocalName)
					{
						
					}
					// all of the rest are ignorable if parseOnlyTargets == true
					else if (false == parseOnlyTargets)
					{
						if ("style" == reader.LocalName)
						{
							// NAS 8.1 and earlier version did not always correctly store
							// the Role tag when the palette was used to include pvom's
							// into the style set.
							parseInfo.StyleRoleName = null;

							reader.Skip();
							skipRead = true;
						}
						else if ("componentStyle" == reader.LocalName)
						{
							// NAS 8.1 and earlier version did not always correctly store
							// the component name when the palette was used to include pvom's
							// into the style set
							parseInfo.ComponentName = null;
						}
						else if ("sharedObject" == reader.LocalName)
						{
							// NAS 8.1 and earlier version did not always correctly store
							// the shared object name when the palette was used to include pvom's
							// into the style set.
							parseInfo.SharedObjectName = null;
						}
					}
				}
				else // if we hit the closing tag of the element then we're done
					if (XmlNodeType.EndElement == reader.NodeType &&
						"styleSet" == reader.LocalName)
					return;
			}
		}

        #region DisposeContents
        private void DisposeContents()
        {
        }
        #endregion //DisposeContents
        #endregion //LoadContents
        #region OnDispose
        /// <summary>
        /// Handles any managed object related cleanup when this object is being called by a <see cref="IDisposable"/> object's Dispose method or by its object finalizer.
        /// </summary>
        protected override void OnDispose()
        {
            // Parsed contents are released when the style set is disposed.
            this.DisposeContents();
        }
        #endregion //OnDispose
        #endregion // Methods
    }
}
