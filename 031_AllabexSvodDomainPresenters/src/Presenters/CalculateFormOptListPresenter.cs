/*
 * Handles the EDIT and NEW events of the form options list by opening
 * CalculateFormOptSettingsPresenter for a form link. EDIT passes the first element of the event
 * data as the link, with edit mode on. NEW passes that element with edit mode off when the data
 * holds exactly one element, and passes link 0 otherwise. All other events are ignored here and
 * never reach the base handler.
 */
namespace Allabex.Svod.DomainPresenters.Presenters
{
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainControllers.Abstract.Presenters;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainObjects.ModelIdentifiers;
    using Allabex.Svod.DomainObjects.SaveResults;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Views.UI;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.Win;

    public class CalculateFormOptListPresenter : BaseSvodSimplePresenter<ICalculateFormOptListView, CalculateFormOptListModel>
    {
        /// <summary>
        /// Builds the settings identifier from the form link and the edit flag, resolves the
        /// settings presenter for it and starts opening it.
        /// </summary>
        private void OpenGroupEditor(int linkForm, bool editMode)
        {
            var editIdentifier = new CalculateFormOptSettingsIdentifier { FormLink = linkForm, EditMode = editMode };
            var calcGroupEditPresenter = this.ResolveSimplePresenter<CalculateFormOptSettingsPresenter>(editIdentifier);
            calcGroupEditPresenter.BeginOpen();
        }

        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case EventNames.EDIT:
                {
                    OpenGroupEditor((int)((ViewEventArgs<object[]>)e).Data[0], true);
                    break;
                }

                case EventNames.NEW:
                {
                    // Data of any other length, including an empty array, falls back to link 0.
                    if (((ViewEventArgs<object[]>)e).Data.Length == 1)
                    {
                        OpenGroupEditor((int)((ViewEventArgs<object[]>)e).Data[0], false);
                    }
                    else
                    {
                        OpenGroupEditor(0, false);
                    }

                    break;
                }
            }
        }
    }
}
