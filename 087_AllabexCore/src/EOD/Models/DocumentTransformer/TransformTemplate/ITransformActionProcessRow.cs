using System.Data;

namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate
{
    /// <summary>
    /// Processes one row of a document in the given direction.
    /// </summary>
    public interface ITransformActionProcessRow
    {
        void Process(DataRow row, TransformDirection direction, TransformStatus status);
    }
}
