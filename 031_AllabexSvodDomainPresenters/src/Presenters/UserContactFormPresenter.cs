/*
 * Runs the user contact form. It sends the form's mail through the model and shows the outcome. It
 * also takes budget hierarchy selections past the base handling and straight to the view. The
 * handler is attached in SubscribeToViewEvents and detached in UnsubscribeFromViewEvents, so it is
 * active only between those two calls.
 */
#nullable enable

using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters;

public class UserContactFormPresenter(
	SvodPresenterDeps<IUserContactFormView, UserContactFormModel> deps
) : BaseSvodPresenter<IUserContactFormView, UserContactFormModel>(deps)
{
	protected override void SubscribeToViewEvents()
	{
		base.SubscribeToViewEvents();
		// The base subscribes first here, and unsubscription runs in the reverse order, so the two
		// stay mirrored.
		View.SubmitMailAsync += View_SubmitMailAsync;
	}

	protected override void UnsubscribeFromViewEvents()
	{
		View.SubmitMailAsync -= View_SubmitMailAsync;
		base.UnsubscribeFromViewEvents();
	}

	protected override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
	{
		// Only the "BUDGET_HIERARCHY" relation opens BudgetHierarchyPresenter. Every other
		// relation ID falls back to the base key.
		return selectingViewArgs.RelationID switch
		{
			"BUDGET_HIERARCHY" => new(typeof(BudgetHierarchyPresenter), "BUDGET_HIERARCHY"),
			_ => base.GetSelectablePresenterKey(selectingViewArgs),
		};
	}

	public override async Task OnValuesSelectedAsync(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, CancellationToken cancellationToken = default)
	{
		// For budget hierarchy values the base handling is skipped. The view's SelectAsync below
		// still runs for every relation.
		if (modifyingContext.RelationID != "BUDGET_HIERARCHY")
			await base.OnValuesSelectedAsync(sender, selectedValues, modifyingContext, cancellationToken);
		await View.SelectAsync(sender, selectedValues, modifyingContext, cancellationToken);
	}

	private async Task View_SubmitMailAsync(IUserContactFormView sender, EventArgs args, CancellationToken token)
	{
		try
		{
			// The model call runs through the view context, which shows a progress caption while
			// the mail is being sent.
			var result = await TaskBuilder.FromAsync(Model.SubmitMailAsync)
				.RunInViewContext(ViewContext, "Отправка письма...");
			// The confirmation box and the view's after-submit step run only when the model
			// returns exactly "sent". Any other result ends the handler silently.
			if (String.Equals(result, "sent"))
			{
				await ChooseBox.ShowAsync("Обращение отправлено", "Внимание", token: token);
				await View.AfterSubmitMailAsync(token);
			}
		}
		catch (Exception ex)
		{
			// Failures from sending, from the confirmation box or from the view step all end up
			// here, so the exception is saved and shown instead of escaping the event.
			DataSource.SaveAndShowError("Ошибка при отправке обращения", ex);
		}
	}
}
