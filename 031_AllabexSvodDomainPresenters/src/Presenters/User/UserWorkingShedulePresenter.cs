/*
 * Presenter for the user working schedule form. A selection request with relation "USERS" opens a
 * BaseDictionaryPresenter2 keyed "USERS". The values chosen there are added to the model for the
 * user ID taken from the modifying context. Save-button handlers tied to the model's Groups and
 * Links are attached after opening and after each reload, and are removed when the form closes.
 */
using System;
using Allabex.Svod.Views.UI.User;

using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.User
{
    public class UserWorkingShedulePresenter : BaseSvodSimplePresenter<IUserWorkingSheduleView, 
                                                                       Allabex.Svod.DomainModels.User.UserWorkingSheduleModel>
    {
        public override Allabex.Core.DomainControllers.Abstract.Select.SelectablePresenterKey 
            GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Only the "USERS" relation gets a custom selector; every other relation uses the base
            // presenter's key.
            switch (selectingViewArgs.RelationID)
            {
                case "USERS":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "USERS");
            }

            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        public override void OnOpened(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            base.OnOpened(viewState);
            // Handlers are attached after the base open processing has finished.
            AddSaveHandlers();
        }

        public override void OnReloaded(object sender, Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            // Save handlers are attached again after every reload, not only after the first open.
            AddSaveHandlers();
        }

        public override void OnClosed()
        {
            // Handlers are removed before the base close logic runs.
            RemoveSaveHandlers();
            base.OnClosed();
        }

        private void AddSaveHandlers()
        {
            // The view is cast to IActivateSaveButton, so a view that does not implement it makes
            // this throw InvalidCastException.
            BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Groups);
            BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Links);
        }

        private void RemoveSaveHandlers()
        {
            BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Groups);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)View, SimpleModel.Links);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            int userID;

            // Relation IDs other than "USERS" are ignored and the base implementation is not
            // called.
            switch (modifyingContext.RelationID)
            {
                case "USERS":
                    // Convert.ToInt32 returns 0 for a null Current and throws FormatException for
                    // a non-numeric string.
                    userID = Convert.ToInt32(modifyingContext.Current);
                    SimpleModel.AddUsers(userID, selectedValues);
                    break;
            }
        }
    }
}
