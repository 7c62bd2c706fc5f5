/*
 * Handles editor events for the three HTML editor entity IDs. On "SYNCHRONIZE" from an editor
 * placed in the middle of the screen, it opens a ReminderTemplatesPresenter in a modal frame with
 * the editor's current HTMLMessageViewState. Every other event goes to the base handler.
 */
using Allabex.Core.DomainModels;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views.Abstract;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    [KnownEntityID("HTML_EDITOR")]
    [KnownEntityID("HTML_EDITOR2")]
    [KnownEntityID("HTML_EDITOR3")]
    [KnownViewType(typeof(IHTMLEditorView))]
	public class HTMLEditorPresenter : Presenter
	{
        public HTMLEditorPresenter(string entityID) : base(entityID) { }

        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "SYNCHRONIZE":
                    // Data[0] must be an HTMLMessageViewState; any other type throws
                    // InvalidCastException before the placement check.
                    var state = (HTMLMessageViewState)((ViewEventArgs<object[]>)e).Data[0];

                    //Если редактор открыт в дочернем окне, то не синхронизируем
                    if (state.Placement != EditorPlacement.MiddleScreen)
                    {
                        return;
                    }

                    // The resolved presenter is disposed when the block exits, right after
                    // BeginOpen has been called.
                    using (var presenter = this.ResolvePresenter<ReminderTemplatesPresenter>())
                    {
                        presenter.BeginOpen(new FrameContext(FrameType.Modal), (HTMLMessageViewState)((ViewEventArgs<object[]>)e).Data[0]);                        
                    }
                    break;
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }
    }
}
