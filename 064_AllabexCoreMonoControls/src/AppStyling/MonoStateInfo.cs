/*
 * Holds the appearance of one role state inside a style, together with an ordered list of resource
 * names the state refers to. Create reads a state element, turning its name attribute into
 * parseInfo.RoleState, and the base LoadContents loads the appearance while handing nested
 * elements to ParseElement, which reads the resources list. Save writes the same shape back: a
 * state element, its appearance, then a resources element with one name child per entry.
 */
using System;
using System.Xml;
using Allabex.Core.MonoControls.AppStyling.Runtime;

namespace Allabex.Core.MonoControls.AppStyling
{
    /// <summary>
    /// A class to contain information regarding a specific role state.
    /// </summary>
    internal class MonoStateInfo : MonoAppearanceInfo
    {
        /// <summary>
        /// Created on first use by Resources; while it is null HasResources reports false, so
        /// states without resources do not allocate a list.
        /// </summary>
        MonoIGStringCollection resources;

        internal bool HasResources
        {
            get { return resources == null ? false : (resources.Count > 0); }
        }

        internal MonoIGStringCollection Resources
        {
            get
            {
                if (resources == null)
                    resources = new MonoIGStringCollection();
                return resources;
            }
        }

        internal MonoStateInfo() : base()
        {
        }

        internal MonoStateInfo(MonoAppearancePropFlags appearanceFlags, object[] appearanceValues)
            : base(appearanceFlags, appearanceValues)
        {
        }

        internal static MonoStateInfo Create(XmlReader reader, MonoStyleParseInfo parseInfo)
        {
            // A missing name resets RoleState to zero and skips the element; MonoStyleInfo ignores
            // any state whose RoleState is zero.
            if (reader.AttributeCount == 0 || !reader.MoveToAttribute("name"))
            {
                parseInfo.RoleState = (MonoRoleState)0L;
                reader.Skip();
                return null;
            }

            // ParseEnum yields null for a value it cannot read; the element is then skipped and
            // RoleState is left unchanged.
            object o = parseInfo.ParseEnum(typeof(MonoRoleState), reader.Value);
            if (o == null)
            {
                reader.Skip();
                return null;
            }

            parseInfo.RoleState = (MonoRoleState)o;
            MonoStateInfo state = new MonoStateInfo();
            LoadContents(reader, parseInfo, state, "state");
            return state;
        }

        /// <summary>
        /// Copies the selected appearance properties into a new resource. With resetAndUseResource
        /// those properties are reset on this state and the resource name is inserted first in
        /// Resources, so the state refers to the resource in place of its own values; a null name
        /// throws.
        /// </summary>
        internal MonoResourceInfo CreateResource(Object owner, String resourceName, MonoAppearancePropFlags propertiesToCopy, bool resetAndUseResource)
        {
            MonoResourceInfo resource = new MonoResourceInfo(owner);
            resource.InitializeFrom(this, propertiesToCopy);
            if (resetAndUseResource)
            {
                this.Reset(propertiesToCopy);
                this.Resources.Insert(0, resourceName);
            }
            return resource;
        }

        /// <summary>
        /// Only a non-empty resources element is handled here; any other element returns without
        /// moving the reader. Each name child with non-empty text is added in document order, and
        /// the loop ends at the closing resources tag.
        /// </summary>
        protected override void ParseElement(XmlReader reader, MonoStyleParseInfo parseInfo)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.IsEmptyElement || reader.LocalName != "resources")
                return;

            if ((parseInfo.Categories & MonoStyleLibraryCategories.Resources) != 0)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.LocalName == "name" && !reader.IsEmptyElement)
                        {
                            String s = reader.ReadString();
                            if (s != null && s.Length > 0)
                                Resources.Add(s);
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "resources")
                    {
                        break;
                    }
                }
            }
            else
            {
                // When the Resources category is not requested, the whole element is skipped so
                // the reader still ends past it.
                reader.Skip();
            }
        }

        protected internal override void Save(MonoStyleSaveInfo saveInfo, String name)
        {
            XmlWriter writer = saveInfo.Writer;

            writer.WriteStartElement("state");
            writer.WriteAttributeString("name", name);

            SaveContents(writer);
            // Resource names follow the appearance and are written only when there are some and
            // the save info asks for the Resources category.
            if (HasResources && saveInfo.ShouldSave(MonoStyleLibraryCategories.Resources))
            {
                writer.WriteStartElement("resources");

                for (int i = 0; i < resources.Count; ++i)
                    writer.WriteElementString("name", resources[i]);

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// True when the base appearance needs saving; otherwise only resource names count, and
        /// only when the Resources category is requested.
        /// </summary>
        protected internal override bool ShouldSerialize(MonoStyleLibraryCategories categories)
        {
            if (base.ShouldSerialize(categories))
                return true;

            if ((categories & MonoStyleLibraryCategories.Resources) != 0)
                return HasResources;

            return false;
        }
    }
}
