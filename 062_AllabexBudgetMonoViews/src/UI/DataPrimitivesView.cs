using Allabex.Core.MonoControls.MonoWinTree;

namespace Allabex.Budget.MonoViews.UI
{
    /// <summary>
    /// The other half of the string expressions analyser (its form and the parse are in
    /// DataPrimitivesView.PartialMono.cs). No part shows what checking a template in the tree does, so
    /// the check handler, like the view's drag handlers, does nothing.
    /// </summary>
    public partial class DataPrimitivesView
    {
        private void MainTree_AfterCheck(object sender, NodeEventArgs e)
        {
        }
    }
}
