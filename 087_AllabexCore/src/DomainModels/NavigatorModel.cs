using Allabex.Core.Views.Objects;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// What the navigator view shows: the navigator's outcome and the id of its source.
    /// </summary>
    public class NavigatorModel : BaseViewableOutcomeInfo
    {
        /// <summary>The id of the source the navigator's nodes come from.</summary>
        public string SourceID { get; set; }
    }
}
