using System.Data;

namespace Allabex.Core.Data
{
    /// <summary>
    /// The data of an outcome as the presenters read it: the data set of a relational outcome
    /// (<see cref="IRelationalOutcome.Data"/>); null for an outcome of another kind.
    /// </summary>
    public static class OutcomeData
    {
        extension(IOutcome outcome)
        {
            public DataSet Data
            {
                get
                {
                    var relationalOutcome = outcome as IRelationalOutcome;
                    return relationalOutcome == null ? null : relationalOutcome.Data;
                }
            }
        }
    }
}
