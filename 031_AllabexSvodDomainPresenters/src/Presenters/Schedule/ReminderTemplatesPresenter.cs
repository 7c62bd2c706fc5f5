/*
 * Presents a ReminderTemplatesModel through IReminderTemplatesView. On LOAD_HTML_EDITOR it opens
 * the "HTML_EDITOR" editor in a container given by the view, placing it from a boolean in the
 * payload. Only a MiddleScreen editor reacts to SYNCHRONIZE in HTMLEditorPresenter, which then
 * opens another ReminderTemplatesPresenter modally. The presenter also supplies background texts
 * for opening and saving.
 */
using System;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Core.DomainControllers.Models;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Core.Views.Objects;
using Allabex.Core.Collections;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Abstract;
using Allabex.Core.DomainModels;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainPresenters.Presenters.User;
using Allabex.Core.Views;
using Allabex.Core.Configuration;
using Allabex.Svod.Views.ViewStates;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    [KnownViewType(typeof(IReminderTemplatesView))]
    [KnownModelType(typeof(ReminderTemplatesModel))]
    public class ReminderTemplatesPresenter : BaseSvodPresenter
	{
        public ReminderTemplatesPresenter(string entityID) : base(entityID) { }

        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "LOAD_HTML_EDITOR":
                    // Expected payload: [0] is the host container, [1] is the HTML text, [2] is a
                    // bool selecting the placement.
                    var context = (IHostContainer)((ViewEventArgs<object[]>)e).Data[0];
                    var state = (string)((ViewEventArgs<object[]>)e).Data[1];

                    // The editor presenter is disposed when this block exits, after Open has been
                    // called.
                    using (var htmlEditorPresenter = this.ResolvePresenter<HTMLEditorPresenter>("HTML_EDITOR"))
                    {
                        // Example: Data[2] true gives MiddleScreen, so the editor synchronizes;
                        // false gives ChildWindow, and HTMLEditorPresenter returns early on its
                        // SYNCHRONIZE.
                        htmlEditorPresenter.Open(new HostContainerContext(context), new HTMLMessageViewState(state, (bool)((ViewEventArgs<object[]>)e).Data[2]
                                                 ? EditorPlacement.MiddleScreen
                                                 : EditorPlacement.ChildWindow));
                    }

                    break;
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }

        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error, IOutcomeIdentifier outcomeIdentifier)
        {
            switch (messageType)
            {
                // Opening and Saving have template-specific texts; every other message type uses
                // the base presenter's text.
                case BackgroundMessageType.Opening:
                    return "Загрузка шаблонов напоминаний...";
                case BackgroundMessageType.Saving:
                    return "Сохранение шаблонов напоминаний...";
                default:
                    return base.GetBackgroundMessage(messageType, error, outcomeIdentifier);
            }
        }
    }
}
