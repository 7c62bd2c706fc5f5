using Aspose.Words;
using Aspose.Words.Saving;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Aspose.Words.Fields
{
    /// <summary>
    /// Represents a field separator node.
    /// </summary>
    public class FieldSeparator : FieldChar
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        internal FieldSeparator(DocumentBase documentBase, RunProperties reference, FieldType fieldType)
            : base(documentBase, '\u0014', reference, fieldType)
        {
            // Nodes built by this constructor carry no adapter, so GetSeparatorInfo returns null
            // for them.
            mMoveToRunRPr = null;
        }

        internal FieldSeparator(DocumentBase documentBase, RunProperties reference, FieldType fieldType, OleEmbeddingAdapter moveToRunRPr)
            : base(documentBase, '\u0014', reference, fieldType)
        {
            // Kept as given, without copying; GetSeparatorInfo hands back this same reference.
            mMoveToRunRPr = moveToRunRPr;
        }

        /// <summary>
        /// Returns the <see cref="NodeType"/> that this instance represents.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.FieldSeparator; }
        }

        internal OleEmbeddingAdapter GetSeparatorInfo()
        {
            return mMoveToRunRPr;
        }

        /// <summary>
        /// Implements visitor pattern.
        /// </summary>
        public override bool Accept(DocumentVisitor visitor)
        {
            // The visitor's action is turned into the bool that decides whether the traversal goes
            // on.
            return Node.VisitorActionToBool(visitor.VisitFieldSeparator(this));
        }

        private readonly OleEmbeddingAdapter mMoveToRunRPr;
    }
}
