using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.Views.ViewStates
{
    /// <summary>
    /// The extra attributes' form is drawn with the controller's rights (DocExttraAttrControllerStateBits)
    /// and the row to make active.
    /// </summary>
    public class DocExttraAttrViewState : IViewState
    {
        public int BitMask { get; set; }

        public int RowIndex { get; set; }
    }
}
