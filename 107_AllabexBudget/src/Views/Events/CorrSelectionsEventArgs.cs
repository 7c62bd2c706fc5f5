using System;
using Allabex.Budget.Views.Objects;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// A call for the settings of a correspondent selection: the form's outcome, the selection's number and
    /// its name.
    /// </summary>
    public class CorrSelectionsEventArgs : EventArgs
    {
        public CorrSelectionsEventArgs(CorrSelectionsInfo outcomeInfo, int num)
        {
            OutcomeInfo = outcomeInfo;
            Num = num;
        }

        public CorrSelectionsInfo OutcomeInfo { get; private set; }

        /// <summary>Number of the selection (its NUM).</summary>
        public int Num { get; private set; }

        public string Name { get; set; }
    }
}
