using System;
using System.Xml.Serialization;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A parameter of a stored procedure call: its name and value, whether the value is a variable
    /// ("1", the default) and whether it is an output parameter ("1").
    /// </summary>
    [Serializable]
    public class ProcParam
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Value")]
        public string Value { get; set; }

        [XmlAttribute("Var")]
        public string Var { get; set; }

        [XmlAttribute("Output")]
        public string Output { get; set; }
    }
}
