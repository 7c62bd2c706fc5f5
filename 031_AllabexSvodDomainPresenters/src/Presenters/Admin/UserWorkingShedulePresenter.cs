/*
 * Presenter for the user working schedule view. It sends user and user-group selection to
 * UserAdmPresenter and adds the picked users to its model. While the view is open, the model's
 * Tree and Links drive the view's save button: the handlers are added on open, added again after
 * each reload, and removed on closing.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Admin;
using System;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
	public class UserWorkingShedulePresenter : BaseSvodSimplePresenter<IUserWorkingSheduleView, UserWorkingSheduleModel>
	{

		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			// The args must be SelectingViewEventBaseArgs: with 'as', any other type gives null,
			// and reading RelationID then throws.
			switch ((selectingViewArgs as SelectingViewEventBaseArgs).RelationID)
			{
				// Both relation IDs open the same UserAdmPresenter with the relation ID passed
				// through; all other IDs go to the base class.
				case "SVOD_USER_GROUP_LIST":
				case "SVOD_USER_LIST":
					return new SelectablePresenterKey(typeof(UserAdmPresenter), (selectingViewArgs as SelectingViewEventBaseArgs).RelationID);
			}
			return base.GetSelectablePresenterKey(selectingViewArgs);
		}

		public override void OnOpened(IViewState viewState)
		{
			base.OnOpened(viewState);
			BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)this.View, this.SimpleModel.Tree);
			BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)this.View, this.SimpleModel.Links);
		}

		public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
		{
			base.OnReloaded(sender, args);
			// Repeats the OnOpened hookup once the base reload has finished.
			BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)this.View, this.SimpleModel.Tree);
			BaseSvodPresenterUtils.AddSaveButtonHandler((IActivateSaveButton)this.View, this.SimpleModel.Links);
		}

		public override void OnClosing()
		{
			// Does not call the base OnClosing: it detaches both handlers first and only then
			// calls OnClosed directly.
			BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)this.View, this.SimpleModel.Tree);
			BaseSvodPresenterUtils.RemoveSaveButtonHandler((IActivateSaveButton)this.View, this.SimpleModel.Links);
			OnClosed();
		}

		public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
		{
			switch (modifyingContext.RelationID)
			{
				case "SVOD_USER_GROUP_LIST":
				case "SVOD_USER_LIST":
					// The entry being edited comes from modifyingContext.Current as an int, e.g.
					// "12" gives 12 (null gives 0), and the chosen users are added under that ID.
					int userID = Convert.ToInt32(modifyingContext.Current);
					this.SimpleModel.AddUsers(userID, selectedValues);
					break;
			}

			// The view is updated for every relation ID, including ones not handled above.
			View.Select(sender, selectedValues, modifyingContext, this.SimpleModel);
		}
	}

}
