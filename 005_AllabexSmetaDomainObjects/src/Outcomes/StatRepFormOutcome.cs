/*
 * Outcome type for the statistical report form, adding nothing to Outcome.
 */
using System;
using Allabex.Core.Data;

namespace Allabex.Smeta.DomainObjects.Outcomes
{
    [Serializable()]
    public class StatRepFormOutcome : Outcome
    {
        public StatRepFormOutcome()
            : base()
        {

        }
    }
}
