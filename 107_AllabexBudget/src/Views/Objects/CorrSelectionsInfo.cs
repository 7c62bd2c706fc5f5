using Allabex.Core.Views.Objects;

namespace Allabex.Budget.Views.Objects
{
    /// <summary>
    /// What the correspondent selections form shows: the list of selections (Outcome) and the kind of
    /// selections in its identifier (of correspondents or of their accounts).
    /// </summary>
    public class CorrSelectionsInfo : BaseViewableOutcomeInfo
    {
    }
}
