using System;
using Allabex.DWH2.Dynamic.Core.Schema.Model.Client;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;

namespace Allabex.DWH2.Dynamic.Core.Schema.Attributes
{
    /// <summary>
    /// An attribute of a schema: its id, the column it is stored in, its type and the schema it belongs to.
    /// </summary>
    [Serializable]
    public class AttributeItem
    {
        public int Id { get; set; }

        public string FieldName { get; set; }

        public AttributeDataType AttributeType { get; set; }

        public ClientSchema Owner { get; set; }
    }
}
