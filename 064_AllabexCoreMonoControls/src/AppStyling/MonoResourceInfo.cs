/*
 * Holds one named resource from a style library and moves it between XML and memory. Create reads
 * a resource element according to the parse info's load option: ValidateAndStore parses the
 * contents into the instance at once, while the other options keep the whole element as text in
 * unparsedValue, and ValidateAndDiscard also parses that text once and then drops the parsed
 * result. EnsureParsed turns pending text into parsed contents before Save writes them back as a
 * resource element carrying the given name. Clone hands the copy only text, so the copy parses its
 * own contents later under its new owner.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace Allabex.Core.MonoControls.AppStyling
{
    /// <summary>
    /// A class for obtaining information about a resource contained in a style.
    /// </summary>
    internal class MonoResourceInfo : MonoAppearanceInfo
    {
        #region Private Data

        /// <summary>
        /// Raw XML of the resource element waiting to be parsed; null once it has been parsed or
        /// when Create stored nothing. While it is non-null, the parsed contents are not current.
        /// </summary>
        private String unparsedValue;
        /// <summary>
        /// Handed to the parse info as its owner when pending text is parsed in EnsureParsed;
        /// Create sets it from parseInfo.Library.
        /// </summary>
        private object owner;

        #endregion Private Data

        #region Construction

        internal MonoResourceInfo(object owner)
            : base()
        {
            this.owner = owner;
        }

        /// <summary>
        /// The copy gets text only, either the pending text or a fresh serialization of the parsed
        /// contents, so it parses lazily through EnsureParsed with the owner given here.
        /// </summary>
        internal MonoResourceInfo Clone(object owner)
        {
            MonoResourceInfo clone = new MonoResourceInfo(owner);
            clone.unparsedValue = unparsedValue;
            if (unparsedValue == null)
            {
                // Parsed contents are written out as text so the clone parses its own copy on
                // demand.
                StringWriter sw = new StringWriter();
                // The contents are wrapped in a resource element so the text has the same outer
                // element that Create keeps from ReadOuterXml.
                XmlTextWriter xtw = new XmlTextWriter(sw);
                xtw.WriteStartElement("resource");
                SaveContents(xtw);
                xtw.WriteEndElement();
                xtw.Close();
                clone.unparsedValue = sw.ToString();
            }
            return clone;
        }
        #endregion Construct/Dispose

        #region Methods

        internal bool CopyToClipboard()
        {

            StringBuilder sb = new StringBuilder();
            TextWriter tw = new StringWriter(sb);
            XmlTextWriter xtw = new XmlTextWriter(tw);
            xtw.Formatting = Formatting.Indented;
            xtw.WriteStartDocument();
            xtw.WriteEndDocument();
            tw.Close();

            try
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads one resource element at the reader's position. When the name attribute is missing,
        /// parseInfo.ResourceName is cleared, the element is skipped and null is returned; an empty
        /// name also skips and returns null but leaves ResourceName as it was.
        /// </summary>
        internal static MonoResourceInfo Create(XmlReader reader, MonoStyleParseInfo parseInfo)
        {
            if (reader.AttributeCount == 0 || !reader.MoveToAttribute("name"))
            {
                parseInfo.ResourceName = null;
                reader.Skip();
                return null;
            }

            String resourceName = reader.Value;
            if (resourceName == null || resourceName.Length == 0)
            {
                reader.Skip();
                return null;
            }

            // Set before any contents are loaded, so it is already in place while LoadContents
            // runs.
            parseInfo.ResourceName = resourceName;

            MonoResourceInfo resource = new MonoResourceInfo(parseInfo.Library);
            // Moves back from the name attribute to the element itself so the loaders start from
            // the element.
            reader.MoveToElement();
            switch (parseInfo.LoadOption)
            {
                case MonoStyleLoadOption.ValidateAndStore:
                    {
                        // After the contents are loaded the reader is stepped past a closing
                        // resource tag, or past the element if it was empty, so the caller goes on
                        // at the next sibling.
                        LoadContents(reader, parseInfo, resource, "resource");
                        if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "resource")
                        {
                            reader.Read();
                            break;
                        }

                        if (reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement && reader.LocalName == "resource")
                        {
                            reader.Read();
                            break;
                        }

                        break;
                    }
                default:
                    {
                        // ReadOuterXml returns the whole element as text and moves the reader past
                        // it; an empty result is stored as null so EnsureParsed finds nothing to
                        // parse.
                        resource.unparsedValue = reader.ReadOuterXml();
                        if (resource.unparsedValue != null && resource.unparsedValue.Length == 0)
                        {
                            resource.unparsedValue = null;
                        }
                        else if (parseInfo.LoadOption == MonoStyleLoadOption.ValidateAndDiscard)
                        {
                            // The text is parsed once here to check it; LoadContents then drops
                            // the parsed contents and keeps the text.
                            resource.LoadContents(parseInfo);
                        }
                        break;
                    }
            }

            return resource;
        }

        /// <summary>
        /// Does nothing when no text is pending. Otherwise it parses with the enum's default load
        /// option and the stored owner, and records the given name as the resource name during the
        /// parse.
        /// </summary>
        internal void EnsureParsed(String name)
        {
            if (unparsedValue == null)
                return;

            MonoStyleParseInfo parseInfo = new MonoStyleParseInfo(default(MonoStyleLoadOption), owner);
            parseInfo.ResourceName = name;
            LoadContents(parseInfo);
        }
        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Reads the pending text as an element fragment. Afterwards ValidateAndDiscard disposes
        /// the parsed contents and keeps the text, while any other option clears the text so later
        /// calls skip parsing.
        /// </summary>
        private void LoadContents(MonoStyleParseInfo parseInfo)
        {
            XmlParserContext pc = new XmlParserContext(null, null, "resource", null, null, null, null, null, XmlSpace.None);
            XmlTextReader reader = new XmlTextReader(unparsedValue, XmlNodeType.Element, pc);
            LoadContents(reader, parseInfo, this, "resource");
            if (parseInfo.LoadOption == MonoStyleLoadOption.ValidateAndDiscard)
                DisposeContents();
            else
                unparsedValue = null;
        }

        /// <summary>
        /// Pending text is parsed first so that SaveContents writes current values inside a
        /// resource element named by the caller.
        /// </summary>
        protected internal override void Save(MonoStyleSaveInfo saveInfo, String name)
        {
            XmlWriter writer = saveInfo.Writer;
            EnsureParsed(name);

            writer.WriteStartElement("resource");
            writer.WriteAttributeString("name", name);

            SaveContents(writer);

            writer.WriteEndElement();
        }

        #endregion Non-Public Methods
    }
}
