using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// The picked values handed to a view by the presenters of the older kind, which show outcomes rather than models.
    /// </summary>
    public static class SelectedViewOutcomeExtensions
    {
        /// <summary>
        /// The view takes the values picked for the outcome <paramref name="outcomeInfo"/>: as its model when the outcome is one
        /// (otherwise without a model).
        /// </summary>
        public static void Selected(this ISelectedView view, object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, IOutcomeInfo outcomeInfo)
        {
            view.Selected(sender, selectedValues, modifyingContext, outcomeInfo as ISimpleModel);
        }
    }
}
