/*
 * Wraps an AsyncProcessingStatus together with an Id attribute on the AsyncProcessingStatusData
 * element. Parsing reads the Id and hands the whole document to AsyncProcessingStatus to read the
 * status. GetXml sets the Id on the root built by the base class and attaches the status element
 * below it.
 */
using System;
using System.Xml;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class AsyncProcessingStatusData : AsyncProcessingStatusDataBase
    {
        public AsyncProcessingStatusBase AsyncProcessingStatus;
        public string Id;

        public AsyncProcessingStatusData()
        {
        }

        public AsyncProcessingStatusData(XmlDocument xmlDocument, string version)
        {
            Version = version;
            // Expects an AsyncProcessingStatusData element in the namespace for this version; the
            // Id comes from its attribute, and an absent attribute yields an empty string.
            Id = XmlUtils.GetElementByTagName(xmlDocument, "AsyncProcessingStatusData", Namespaces.Smev3NameSpace(version)).GetAttribute("Id");

            if (XmlUtils.GetElementByTagName(xmlDocument, "AsyncProcessingStatus", Namespaces.Smev3NameSpace(version)) != null)
                AsyncProcessingStatus = new AsyncProcessingStatus(xmlDocument, version);
        }

        public override XmlDocument GetXml()
        {
            var result = base.GetXml();
            var root = result.DocumentElement;
            if (root != null)
            {
                // The Id attribute is written on every call, before the optional status child.
                root.SetAttribute("Id", Id);
                if (AsyncProcessingStatus != null)
                {
                    XmlElement asyncProcessingElement = AsyncProcessingStatus.GetXml().DocumentElement;
                    if (asyncProcessingElement != null)
                        XmlUtils.AddChildElement(root, asyncProcessingElement);
                }
            }

            return result;
        }
    }

    [Serializable]
    public abstract class AsyncProcessingStatusDataBase
    {
        public string Version;

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(string.Format("<AsyncProcessingStatusData xmlns=\"{0}\"></AsyncProcessingStatusData>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }
    }
}
