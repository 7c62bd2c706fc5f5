/*
 * Returns an outcome's DataSet when the outcome is an IRelationalOutcome; any other outcome, or
 * null, gives null.
 */
using System.Data;
using Allabex.Core.Data;

namespace Allabex.SMEV.DomainObjects.Extensions
{
    public static class OutcomeExtension
    {
        public static DataSet GetData(this IOutcome outcome)
        {
            return (outcome as IRelationalOutcome)?.Data;
        }
    }
}
