using System.Xml;

namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// Element search helpers the format handlers call.
/// </summary>
public static class XmlElementSearchExtension
{
    /// <summary>
    /// The only descendant element with the given name, or null when there is none or more than one.
    /// </summary>
    public static XmlElement GetElementByTagName(this XmlElement element, string name)
    {
        XmlNodeList nodeList = element.GetElementsByTagName(name);
        if (nodeList.Count != 1)
        {
            return null;
        }
        return nodeList[0] as XmlElement;
    }
}
