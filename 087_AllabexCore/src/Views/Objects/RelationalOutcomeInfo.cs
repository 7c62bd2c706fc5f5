using Allabex.Core.Data;

namespace Allabex.Core.Views.Objects
{
    /// <summary>
    /// An outcome info whose outcome is tables (<see cref="RelationalOutcome"/>).
    /// </summary>
    public class RelationalOutcomeInfo : BaseViewableOutcomeInfo
    {
        /// <summary>The outcome as tables; null when it is none or of another kind.</summary>
        public RelationalOutcome RelationalOutcome
        {
            get { return Outcome as RelationalOutcome; }
        }
    }
}
