using Allabex.Core.DomainObjects;

namespace Allabex.Core.EOD.DomainObjects
{
    /// <summary>
    /// Kept in the extended properties of a document's data set: the document the data set
    /// belongs to, so that transform elements working on a row can reach it.
    /// </summary>
    public class DataSetPropDocSetRef
    {
        public DataSetPropDocSetRef(IRelationalOutcomeSet document)
        {
            Document = document;
        }

        public IRelationalOutcomeSet Document { get; private set; }
    }
}
