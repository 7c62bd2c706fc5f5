using Allabex.Core.DomainModels;
using Allabex.Core.Views.Objects;
using Allabex.Meta.Views.Objects;

namespace Allabex.SMU.Views.Extensions
{
    public static class OutcomeInfoExtensions
    {
        /// <summary>The view that shows the outcome, as the view type asked for; null when it is another.</summary>
        public static T View<T>(this IOutcomeInfo outcomeInfo) where T : class
        {
            var documentOutcomeInfo = outcomeInfo as DocumentOutcomeInfo;
            if (documentOutcomeInfo != null)
                return documentOutcomeInfo.View as T;
            var viewableOutcomeInfo = outcomeInfo as BaseViewableOutcomeInfo;
            return viewableOutcomeInfo == null ? null : viewableOutcomeInfo.View as T;
        }
    }
}
