using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// The state the print options view state tag view opens with.
    /// </summary>
    public class PrintOptionsViewStateTag : IViewState
    {
        public PrintOptionsViewStateTag(object optionsTree, object optionsOutcomeData)
        {
            OptionsTree = optionsTree;
            OptionsOutcomeData = optionsOutcomeData;
        }

        public object OptionsTree { get; set; }

        public object OptionsOutcomeData { get; set; }
    }
}
