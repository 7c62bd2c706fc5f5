/*
 * Declares a document form that combines toolbar and status bar behaviour and exposes its tool tip
 * manager.
 */
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Forms;


namespace Allabex.Meta.MonoViews.Forms
{
    /// <summary>
    /// документ с дополнительными функциями
    /// </summary>
    public interface IDocumentForm : IToolbarForm, IMonoStatusBar
    {
        Core.MonoControls.MonoToolTipManager ToolTipManager { get; }
    }
}
