using System.Data;

namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate
{
    /// <summary>
    /// Reads and writes the value a template element stands for in a row of a document.
    /// </summary>
    public interface ITransformActionRowLayer
    {
        object[] GetValue(DataRow row, TransformStatus status);

        void SetValue(DataRow row, object[] values, TransformStatus status);
    }
}
