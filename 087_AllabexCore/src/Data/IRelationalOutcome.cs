using System.Data;

namespace Allabex.Core.Data
{
    /// <summary>
    /// An outcome whose content is a data set of related tables.
    /// </summary>
    public interface IRelationalOutcome : IOutcome
    {
        DataSet Data { get; set; }
    }
}
