using Allabex.Core.DomainObjects;

namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate
{
    /// <summary>
    /// Processes a whole document in the given direction.
    /// </summary>
    public interface ITransformActionDocLayer
    {
        void Process(IRelationalOutcomeSet docSet, TransformDirection direction, TransformStatus status);
    }
}
