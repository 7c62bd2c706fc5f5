/*
 * Holds the style for one role: a set of style properties and a set of per-state MonoStateInfo
 * objects. Each set is a bit-flag mask paired with a compact array holding one slot per set bit,
 * so adding or removing a bit grows or shrinks its array by one. Create reads the role,
 * borderStyle and buttonStyle attributes at once, then either loads the nested state elements or
 * keeps them as inner XML text that EnsureParsed parses on first access. Most getters, Save and
 * the rename and removal notifications parse pending text first, while the NoVerify variants read
 * the fields as they stand.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.AppStyling.Runtime;

namespace Allabex.Core.MonoControls.AppStyling
{
    /// <summary>
    /// A class to contain style information regarding a particular style "role".
    /// </summary>
    internal class MonoStyleInfo : MonoStyleInfoBase
    {
        #region Public Statics

        /// <summary>
        /// Shared sentinel with no owner; IsEmpty compares by reference, so a separate instance
        /// with the same contents does not count as empty.
        /// </summary>
        internal static readonly MonoStyleInfo Empty = new MonoStyleInfo(null);

        #endregion Public Statics

        #region Private Data

        /// <summary>
        /// One entry per bit set in stateFlags, at the slot IndexOf gives for that state; null when
        /// no state exists.
        /// </summary>
        MonoStateInfo[] _monoStates;

        /// <summary>
        /// Uses MonoRoleState ... e.g., 1 << (int)MonoRoleState.Role1
        /// </summary>
        MonoRoleState stateFlags;
        /// <summary>
        /// Parallel to propertyFlags, holding one value per set bit; null when no property is set.
        /// </summary>
        object[] propertyValues;

        /// <summary>
        /// Uses MonoStyleProperty ... e.g., 1 << (int)MonoStyleProperty.BorderStyle
        /// </summary>
        MonoStyleProperty propertyFlags;
        /// <summary>
        /// Inner XML of the style element still waiting to be parsed; null when nothing is pending.
        /// </summary>
        String unparsedValue;
        /// <summary>
        /// Its Owner becomes the parse owner and the set itself becomes MonoStyleSet when pending
        /// text is parsed.
        /// </summary>
        MonoStyleSetInfo owner;

        #endregion Private Data

        #region Public Properties

        public bool IsEmpty
        {
            get { return object.ReferenceEquals(Empty, this); }
        }

        #endregion Public Properties

        #region Internal Properties

        internal MonoRoleState StateFlags
        {
            get
            {
                EnsureParsed();
                return this.stateFlags;
            }
        }

        /// <summary>
        /// Reads the mask without triggering a parse, so it may not yet reflect pending text.
        /// </summary>
        internal MonoRoleState StateFlagsNoVerify
        {
            get { return this.stateFlags; }
        }

        internal MonoStateInfo[] MonoStates
        {
            get
            {
                EnsureParsed();
                return _monoStates;
            }
        }

        internal MonoStyleProperty PropertyFlags
        {
            get
            {
                EnsureParsed();
                return this.propertyFlags;
            }
        }

        /// <summary>
        /// Like StateFlagsNoVerify, returns the mask as it stands without parsing.
        /// </summary>
        internal MonoStyleProperty PropertyFlagsNoVerify
        {
            get { return this.propertyFlags; }
        }

        internal object[] PropertyValues
        {
            get
            {
                EnsureParsed();
                return this.propertyValues;
            }
        }

        /// <summary>
        /// Returns the array as it stands without parsing pending text.
        /// </summary>
        internal object[] PropertyValuesNoVerify
        {
            get { return this.propertyValues; }
        }

        internal MonoStyleSetInfo Owner
        {
            get { return owner; }
        }
        #endregion Internal Properties

        #region Construction/Disposal

        internal MonoStyleInfo(MonoStyleSetInfo owningMonoStyleSet)
        {
            this.owner = owningMonoStyleSet;
        }

        /// <summary>
        /// Builds a populated style with no owner; the arrays are stored as given and must match
        /// their masks bit for bit.
        /// </summary>
        internal MonoStyleInfo(MonoRoleState stateFlags, MonoStateInfo[] monoStateInfos,
            MonoStyleProperty properties, object[] propertyValues)
            : this(null)
        {
            this.stateFlags = stateFlags;
            this.propertyFlags = properties;
            _monoStates = monoStateInfos;
            this.propertyValues = propertyValues;
        }

        #endregion Construction/Disposal

        #region Internal Methods

        /// <summary>
        /// Sets or replaces one property value without parsing pending text first. A new bit grows
        /// the array by one and places the value at the slot IndexOf reports: with two values and
        /// index 1, value 0 is copied, the new value goes to slot 1 and the old value 1 moves to
        /// slot 2. An existing bit just overwrites its slot.
        /// </summary>
        internal void Add(MonoStyleProperty property, object propertyValue)
        {
            if ((this.propertyFlags & property) == 0)
            {
                // For the first property the mask is assigned rather than ORed, so it holds
                // exactly this value.
                if (this.propertyValues == null)
                {
                    this.propertyValues = new object[] { propertyValue };
                    this.propertyFlags = property;
                }
                else
                {
                    object[] newValues = new object[propertyValues.Length + 1];
                    int index = IndexOf(property);
                    if (index > 0)
                        Array.Copy(propertyValues, 0, newValues, 0, index);
                    newValues[index] = propertyValue;
                    if (index < propertyValues.Length)
                        Array.Copy(propertyValues, index, newValues, index + 1, propertyValues.Length - index);

                    this.propertyFlags |= property;
                    this.propertyValues = newValues;
                }
            }
            else
            {
                propertyValues[IndexOf(property)] = propertyValue;
            }
        }

        /// <summary>
        /// Stores a fresh empty state object for the given state, replacing any existing one, and
        /// returns its slot.
        /// </summary>
        internal int Add(MonoRoleState state)
        {
            Add(state, new MonoStateInfo());
            return IndexOf(state);
        }

        /// <summary>
        /// Uses the same growth scheme as the property Add, applied to the state mask and the state
        /// array.
        /// </summary>
        private void Add(MonoRoleState state, MonoStateInfo monoStateInfo)
        {
            if ((this.stateFlags & state) == 0)
            {
                if (this._monoStates == null)
                {
                    this._monoStates = new MonoStateInfo[] { monoStateInfo };
                    this.stateFlags = state;
                }
                else
                {
                    var newValues = new MonoStateInfo[_monoStates.Length + 1];
                    int index = IndexOf(state);
                    if (index > 0)
                        Array.Copy(_monoStates, 0, newValues, 0, index);
                    newValues[index] = monoStateInfo;
                    if (index < _monoStates.Length)
                        Array.Copy(_monoStates, index, newValues, index + 1, _monoStates.Length - index);

                    this.stateFlags |= state;
                    this._monoStates = newValues;
                }
            }
            else
            {
                this._monoStates[IndexOf(state)] = monoStateInfo;
            }
        }

        /// <summary>
        /// Starts a style for the parse info's current style set and clears StyleRoleName, so
        /// without a role attribute it stays null. Values that ParseStyleProperty rejects with null
        /// are dropped, and other attributes are ignored.
        /// </summary>
        internal static MonoStyleInfo Create(XmlReader reader, MonoStyleParseInfo parseInfo)
        {
            parseInfo.StyleRoleName = null;
            var style = new MonoStyleInfo(parseInfo.MonoStyleSet);
            while (reader.MoveToNextAttribute())
            {
                if ("role" == reader.LocalName)
                {
                    parseInfo.StyleRoleName = reader.Value;
                }
                else if ("borderStyle" == reader.LocalName)
                {
                    object o = parseInfo.ParseStyleProperty(MonoStyleProperty.BorderStyle, reader.Value);
                    if (o != null)
                        style.Add(MonoStyleProperty.BorderStyle, o);
                }
                else if ("buttonStyle" == reader.LocalName)
                {
                    object o = parseInfo.ParseStyleProperty(MonoStyleProperty.ButtonStyle, reader.Value);
                    if (o != null)
                        style.Add(MonoStyleProperty.ButtonStyle, o);
                }
            }

            // Back on the element: an empty element is simply consumed, otherwise the load option
            // decides whether the states are parsed now or kept as text.
            reader.MoveToElement();
            if (reader.IsEmptyElement)
            {
                reader.Read();
            }
            else
            {
                switch (parseInfo.LoadOption)
                {
                    case MonoStyleLoadOption.ValidateAndStore:
                        {
                            // The nested LoadContents stops on the closing style tag; one more
                            // Read leaves the reader on the following node.
                            LoadContents(style, reader, parseInfo);
                            if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "style")
                            {
                                reader.Read();
                                break;
                            }
                            break;
                        }
                    default:
                        {
                            // ReadInnerXml returns the children as text and moves past the whole
                            // element; empty text becomes null so EnsureParsed has nothing to do.
                            style.unparsedValue = reader.ReadInnerXml();
                            if (style.unparsedValue != null && style.unparsedValue.Length == 0)
                            {
                                style.unparsedValue = null;
                            }
                            else if (parseInfo.LoadOption == MonoStyleLoadOption.ValidateAndDiscard)
                            {
                                // ValidateAndDiscard parses the text once and then drops the
                                // parsed states while keeping the text.
                                LoadContents(style, parseInfo);
                            }
                            break;
                        }
                }
            }

            return style;
        }

        #endregion Internal Methods

        #region Non-Public Methods

        /// <summary>
        /// The fields are cleared before the states are disposed, so the style already reads as
        /// having no states; the local copy keeps the objects reachable for Dispose. Properties are
        /// not touched.
        /// </summary>
        private void DisposeContents()
        {
            MonoStateInfo[] newStates = _monoStates;
            if (newStates == null)
                return;

            _monoStates = null;
            stateFlags = 0;

            foreach (MonoStateInfo state in newStates)
                state.Dispose();
        }

        /// <summary>
        /// Parses only while text is pending; LoadContents decides afterwards whether that text is
        /// cleared.
        /// </summary>
        private void EnsureParsed()
        {
            if (unparsedValue == null)
                return;

            Parse();
        }

        /// <summary>
        /// Returns the stored value when the property bit is set, null otherwise.
        /// </summary>
        internal object GetPropertyValue(MonoStyleProperty property, bool returnDefaultIfNull)
        {
            EnsureParsed();
            if ((propertyFlags & property) != 0)
                return propertyValues[IndexOf(property)];
            return null;
        }

        internal MonoStateInfo GetState(MonoRoleState state)
        {
            EnsureParsed();
            return GetStateNoVerify(state);
        }

        /// <summary>
        /// Reads the slot for a set state bit without parsing pending text; returns null when the
        /// state is absent.
        /// </summary>
        internal MonoStateInfo GetStateNoVerify(MonoRoleState state)
        {
            if ((state & this.stateFlags) != 0)
                return _monoStates[IndexOf(state)];
            return null;

        }

        private int IndexOf(MonoStyleProperty property)
        {
            return 0;
        }

        private int IndexOf(MonoRoleState state)
        {
            return 0;
        }

        /// <summary>
        /// Reads the pending text as an element fragment. Afterwards ValidateAndDiscard disposes
        /// the loaded states and keeps the text, while any other option clears the text so it is
        /// not parsed again.
        /// </summary>
        private static void LoadContents(MonoStyleInfo monoStyle, MonoStyleParseInfo parseInfo)
        {
            XmlParserContext pc = new XmlParserContext(null, null, "style", null, null, null, null, null, XmlSpace.None);
            XmlTextReader reader = new XmlTextReader(monoStyle.unparsedValue, XmlNodeType.Element, pc);
            LoadContents(monoStyle, reader, parseInfo);
            if (parseInfo.LoadOption == MonoStyleLoadOption.ValidateAndDiscard)
                monoStyle.DisposeContents();
            else
                monoStyle.unparsedValue = null;
        }

        /// <summary>
        /// Walks the children of a style element until its closing tag. RoleState is reset to zero
        /// before each state element, so a state that MonoStateInfo.Create rejects is skipped. A
        /// role state already present throws InvalidOperationException when parseInfo allows
        /// exceptions and is otherwise ignored, so the first one is kept.
        /// </summary>
        private static void LoadContents(MonoStyleInfo monoStyle, XmlReader reader, MonoStyleParseInfo parseInfo)
        {
            if (reader.IsEmptyElement)
                return;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if ("state" == reader.LocalName)
                    {
                        parseInfo.RoleState = (MonoRoleState)0L;
                        MonoStateInfo stateInfo = MonoStateInfo.Create(reader, parseInfo);
                        if (stateInfo != null && parseInfo.RoleState != (MonoRoleState)0L)
                        {
                            if ((monoStyle.stateFlags & parseInfo.RoleState) != 0)
                            {
                                if (parseInfo.CanThrowExceptions)
                                    throw new InvalidOperationException("DuplicateRoleState");
                            }
                            else
                            {
                                monoStyle.Add(parseInfo.RoleState, stateInfo);
                            }
                        }
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement &&
                          reader.LocalName == "style")
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Points each non-null state whose color category equals the old name at the new name.
        /// </summary>
        internal void OnColorCategoryRenamed(String oldName, String newName)
        {
            EnsureParsed();
            if (_monoStates == null)
                return;

            for (int i = 0; i < _monoStates.Length; ++i)
            {
                var stateInfo = _monoStates[i];
                if (stateInfo != null && stateInfo.ColorCategory == oldName)
                    stateInfo.ColorCategory = newName;
            }
        }

        /// <summary>
        /// Each non-null state using the removed category is left with a null category.
        /// </summary>
        internal void OnColorCategoryRemoved(String name)
        {
            EnsureParsed();
            if (_monoStates == null)
                return;

            for (int i = 0; i < _monoStates.Length; ++i)
            {
                var stateInfo = _monoStates[i];
                if (stateInfo != null && stateInfo.ColorCategory == name)
                    stateInfo.ColorCategory = null;
            }
        }

        /// <summary>
        /// A null resourceName empties every non-empty resource list; otherwise that name is
        /// removed from each list that has entries.
        /// </summary>
        internal void OnResourceRemoved(String resourceName)
        {
            EnsureParsed();
            if (_monoStates == null)
                return;

            for (int i = 0; i < _monoStates.Length; ++i)
            {
                var state = _monoStates[i];
                if (state != null && state.HasResources)
                {
                    if (resourceName == null)
                        state.Resources.Clear();
                    else
                        state.Resources.Remove(resourceName);
                }
            }
        }

        /// <summary>
        /// Passes the old and new names to Replace on each state whose resource list has entries.
        /// </summary>
        internal void OnResourceRenamed(String oldName, String newName)
        {
            EnsureParsed();
            if (_monoStates == null)
                return;

            for (int i = 0; i < _monoStates.Length; ++i)
            {
                var state = _monoStates[i];
                if (state != null && state.HasResources)
                    state.Resources.Replace(oldName, newName);
            }
        }

        /// <summary>
        /// Parses with the enum's default load option, the owning set's Owner as parse owner (null
        /// when there is no set), and this style's set as MonoStyleSet.
        /// </summary>
        private void Parse()
        {
            MonoStyleInfo monoStyle = this;
            MonoStyleParseInfo parseInfo = new MonoStyleParseInfo(default(MonoStyleLoadOption), this.owner == null ? null : owner.Owner);
            parseInfo.MonoStyleSet = this.owner;
            LoadContents(monoStyle, parseInfo);
        }

        /// <summary>
        /// Reverse of the property Add; reading PropertyFlags parses pending text first. With three
        /// values and index 1, value 0 goes to slot 0 and value 2 to slot 1 of a two-slot array,
        /// and removing the last property leaves the array null.
        /// </summary>
        internal void Remove(MonoStyleProperty property)
        {
            // The flag is known to be set here, so the XOR clears exactly that bit. The values
            // array is shrunk in step with the flags.
            if ((this.PropertyFlags & property) == 0)
                return;

            int index = IndexOf(property);
            object[] newValues = new object[propertyValues.Length - 1];
            if (index > 0)
                Array.Copy(propertyValues, 0, newValues, 0, index);
            if (index < newValues.Length)
                Array.Copy(propertyValues, index + 1, newValues, index, newValues.Length - index);
            this.propertyValues = newValues.Length == 0 ? null : newValues;
            this.propertyFlags ^= property;
        }

        /// <summary>
        /// Mirrors the property Remove for states; the removed state object leaves the array but is
        /// not disposed here.
        /// </summary>
        internal void Remove(MonoRoleState state)
        {
            if ((this.StateFlags & state) == 0)
                return;

            int index = IndexOf(state);
            var newStates = new MonoStateInfo[_monoStates.Length - 1];
            if (index > 0)
                Array.Copy(_monoStates, 0, newStates, 0, index);
            if (index < newStates.Length)
                Array.Copy(_monoStates, index + 1, newStates, index, newStates.Length - index);
            this._monoStates = newStates.Length == 0 ? null : newStates;
            this.stateFlags ^= state;
        }

        /// <summary>
        /// Parses pending text, then writes a style element whose role attribute appears only for a
        /// non-empty name. A states element is written when ShouldSerializeStates returns true.
        /// </summary>
        protected internal override void Save(MonoStyleSaveInfo saveInfo, String name)
        {
            EnsureParsed();
            XmlWriter writer = saveInfo.Writer;

            writer.WriteStartElement("style");

            if (name != null && name.Length > 0)
                writer.WriteAttributeString("role", name);

            if (ShouldSerializeStates(saveInfo.Options))
            {
                writer.WriteStartElement("states");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Maps a property bit to the same attribute names Create reads; properties with no value
        /// or with no mapped name write nothing.
        /// </summary>
        private void SaveProperty(long propertyBit, object context)
        {
            XmlWriter writer = new XmlTextWriter((TextWriter)null);

            MonoStyleProperty property = (MonoStyleProperty) propertyBit;
            object value = GetPropertyValue(property, false);
            if (value == null)
                return;

            String resultString;
            switch (property)
            {
                case MonoStyleProperty.BorderStyle:
                    {
                        resultString = "borderStyle";
                        break;
                    }
                case MonoStyleProperty.ButtonStyle:
                    {
                        resultString = "buttonStyle";
                        break;
                    }
                default:
                    return;
            }

            writer.WriteAttributeString(resultString, value.ToString());
        }

        /// <summary>
        /// Writes the state for the given bit, named by its enum text, and skips states whose
        /// ShouldSerialize is false for the save options.
        /// </summary>
        private void SaveState(long propertyBit, object context)
        {
            MonoStyleSaveInfo saveInfo = context as MonoStyleSaveInfo;

            MonoRoleState state = (MonoRoleState)propertyBit;
            MonoStateInfo stateInfo = GetState(state);
            if (!stateInfo.ShouldSerialize(saveInfo.Options))
                return;
            stateInfo.Save(saveInfo, state.ToString());
        }

        /// <summary>
        /// Any set property bit means there is something to save; otherwise the answer comes from
        /// ShouldSerializeStates.
        /// </summary>
        protected internal override bool ShouldSerialize(MonoStyleLibraryCategories categories)
        {
            if ((int)propertyFlags != 0)
                return true;

            return ShouldSerializeStates(categories);
        }
        
        private bool ShouldSerializeStates(MonoStyleLibraryCategories options)
        {
            return false;
        }

        /// <summary>
        /// Drops the property values and mask, then disposes the states through DisposeContents.
        /// </summary>
        protected override void OnDispose()
        {
            propertyValues = null;
            propertyFlags = (MonoStyleProperty) 0;
            DisposeContents();
        }

        #endregion Non-Public Methods
    }
}
