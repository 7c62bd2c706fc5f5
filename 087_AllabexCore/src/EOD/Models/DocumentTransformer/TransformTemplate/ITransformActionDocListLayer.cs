using System.Collections.Generic;
using Allabex.Core.DomainObjects;

namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate
{
    /// <summary>
    /// Processes the list of documents of a transform in the given direction.
    /// </summary>
    public interface ITransformActionDocListLayer
    {
        void Process(List<IRelationalOutcomeSet> docSets, TransformDirection direction, TransformStatus status);
    }
}
