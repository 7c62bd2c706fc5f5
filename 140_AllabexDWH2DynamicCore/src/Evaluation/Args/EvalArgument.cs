using System;
using Allabex.DWH2.Dynamic.Core.Schema.Attributes;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;

namespace Allabex.DWH2.Dynamic.Core.Evaluation.Args
{
    /// <summary>
    /// An argument that is an attribute of the schema: its key is the attribute id, its type the attribute's.
    /// </summary>
    [Serializable]
    public class EvalArgument : IEvalArgument
    {
        public EvalArgument(AttributeItem attributeItem, string caption)
        {
            AttributeItem = attributeItem;
            Caption = caption;
        }

        public AttributeItem AttributeItem { get; }

        public string Key => "@" + AttributeItem.Id;

        public string Caption { get; }

        public AttributeDataType Type => AttributeItem.AttributeType;
    }
}
