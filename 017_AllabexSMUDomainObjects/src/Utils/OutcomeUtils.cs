/*
 * Returns an outcome's DataSet if it is relational, otherwise null, including for a null outcome.
 */
using Allabex.Core.Data;
using System.Data;
namespace Allabex.SMU.DomainObjects.Utils
{
    public static class OutcomeUtils
    {
        public static DataSet Data(this IOutcome outcome)
        {
            return (outcome as IRelationalOutcome)?.Data;
        }
    }
}
