/*
 * Presenter tied to ITaskProgressView through KnownViewType and constructed with an entity ID that
 * goes to the base Presenter. It throws on null event args before passing every UI call to the
 * base handler.
 */
namespace Allabex.Svod.DomainPresenters.TaskProgress
{
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.Views.UI.Task;
    using System;

    [KnownViewType(typeof(ITaskProgressView))]
    public class TaskProgressPresenter : Presenter
    {
        public TaskProgressPresenter(string entityID)
            : base(entityID)
        {
        }

        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            if (e == null)
            {
                throw new Exception("Некорректные параметры инициации события");
            }

            base.DefaultViewUICallHandler(sender, e);
        }
    }
}
