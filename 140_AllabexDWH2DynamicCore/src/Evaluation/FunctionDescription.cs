using System.Collections.Generic;
using System.Xml.Serialization;

namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// Catalogue entry of a function or operator: its name, whether it is an operator, its category
    /// (a <see cref="FunctionCategory"/> or <see cref="OperatorCategory"/> value) and its parameter lists (one per overload).
    /// </summary>
    public class FunctionDescription
    {
        public static readonly FunctionDescription Empty = new FunctionDescription();

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool IsOperator { get; set; }

        [XmlIgnore]
        public byte Category { get; set; }

        [XmlIgnore]
        public List<List<string>> Parameters { get; set; }
    }
}
