using System;
using System.Xml.Serialization;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The call of a stored procedure as the report and job settings keep it in XML:
    /// &lt;proc name="..."&gt;&lt;param name="..." value="..." var="..." output="..."/&gt;&lt;/proc&gt;.
    /// </summary>
    [Serializable]
    [XmlRoot("Proc")]
    public class Proc
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlElement("Param")]
        public ProcParam[] Params { get; set; }
    }
}
