using System.Xml.Serialization;

namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// Catalogue entry of a system constant.
    /// </summary>
    public class ConstantDescription
    {
        public static readonly ConstantDescription Empty = new ConstantDescription();

        [XmlIgnore]
        public string Name { get; set; }
    }
}
