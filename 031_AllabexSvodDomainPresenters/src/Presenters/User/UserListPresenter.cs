/*
 * Presents the user list and turns the view's events into actions. Some actions open another
 * presenter: the user editor, the working schedule or batch creation. The others run a background
 * command with a progress message. Each background command has a work lambda that calls the model
 * or LoadDataModel, a completion callback that updates the view, and a failure callback that shows
 * and logs the error. Lock and unlock operations and synchronization reload the list when they
 * finish. Deletion shows the DataSet it returns and does not reload.
 */
using System;
using System.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.User;
using Allabex.Svod.DomainObjects.ModelIdentifiers.User;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.User;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.User
{
	/// <summary>
	/// The attributes link this presenter to UserListModel and IUserListView, which are also its
	/// generic base arguments.
	/// </summary>
	[KnownModelType(typeof(UserListModel))]
	[KnownViewType(typeof(IUserListView))]
	public class UserListPresenter : BaseSvodSimplePresenter<IUserListView, UserListModel>
	{
		public UserListPresenter(UserListModel model)
			: base(model)
		{
		}

		#region IPresenter Members

		/// <summary>
		/// Each event subscribed here must also be removed in UnsubscribeFromViewEvents, so keep
		/// the two lists the same.
		/// </summary>
		public override void SubscribeToViewEvents()
		{
			this.View.GroupOperation += this.View_GroupOperation;
			this.View.SynchronizeUserList += this.View_OnSynchronizeUserList;
			this.View.EditUser += this.View_EditUser;
			this.View.ShowSystemUsers += this.View_ShowSystemUsers;
			this.View.KillUsers += this.View_KillUsers;
			this.View.ClearRights += this.View_ClearRights;
			this.View.OpenShedule += this.View_OpenShedule;
			this.View.BatchCreation += this.View_BatchCreation;
			base.SubscribeToViewEvents();
		}

		public override void UnsubscribeFromViewEvents()
		{
			this.View.GroupOperation -= this.View_GroupOperation;
			this.View.SynchronizeUserList -= this.View_OnSynchronizeUserList;
			this.View.EditUser -= this.View_EditUser;
			this.View.ShowSystemUsers -= this.View_ShowSystemUsers;
			this.View.KillUsers -= this.View_KillUsers;
			this.View.ClearRights -= this.View_ClearRights;
			this.View.OpenShedule -= this.View_OpenShedule;
			this.View.BatchCreation -= this.View_BatchCreation;
			base.UnsubscribeFromViewEvents();
		}

		/// <summary>
		/// Only the Load message is overridden; every other message type, and the error text, comes
		/// from the base presenter.
		/// </summary>
		public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error)
		{
			switch (messageType)
			{
				case BackgroundMessageType.Load:
					return string.Format("Загрузка списка{0}пользователей...", Environment.NewLine);
				default:
					return base.GetBackgroundMessage(messageType, error);
			}
		}

		#endregion IPresenter Members

		#region UI Event handlers

		/// <summary>
		/// Dispatches on args.Code three times: once for the progress text, once for the work and
		/// once for the completion. A new code must be added to all three switches.
		/// </summary>
		private void View_GroupOperation(IUserListView sender, UsersGroupOperationEventArgs args)
		{
			var userLinks = args.UserLinks;
			var message = string.Empty;

			// An unknown code leaves the message empty, and the later switches do nothing for it.
			switch (args.Code)
			{
				case "DELETE":
					message = "Удаление пользователей...";
					break;

				case "BLOCK_MENU":
				case "BLOCK_USER":
					message = "Блокирование пользователей...";
					break;

				case "RESTORE_USER":
					message = "Разблокирование пользователей...";
					break;

				case "BLOCK_LOGIN":
					message = "Блокирование логинов...";
					break;

				case "RESTORE_LOGIN":
					message = "Разблокирование логинов...";
					break;
			}

			// The work lambda puts the model's return value in result2, and the completion
			// callback reads it back from the handler's Result.
			this.BeginBackgroundCommand(message, new BackgroundHandlerInViewContextBuilder(
			(IBackgroundHandler bghandler2, out object result2, object[] args2) =>
			{
				result2 = null;

				switch (args.Code)
				{
					case "DELETE":
						result2 = this.SimpleModel.DeleteUsers(userLinks);
						break;
					case "BLOCK_MENU":
					case "BLOCK_USER":
					case "RESTORE_USER":
					case "BLOCK_LOGIN":
					case "RESTORE_LOGIN":
						// BLOCK_MENU, BLOCK_USER, RESTORE_USER, BLOCK_LOGIN and RESTORE_LOGIN all
						// go to LockUsers with the code itself. The cancel token comes from the
						// background handler.
						result2 = this.SimpleModel.LockUsers(args.Code, userLinks, bghandler2.CancelToken);
						break;
				}

				// Returns true even when the code matched no case, so the result stays null.
				return true;
			}).OnCompleted((object sender3, CompleteState e3) =>
			{
				switch (args.Code)
				{
					case "DELETE":
						// The cast assumes DeleteUsers returned a DataSet; a different type would
						// throw InvalidCastException here.
						sender.ShowDeleteResult((DataSet)((IBackgroundHandler)sender3).Result);
						break;
					case "BLOCK_MENU":
					case "BLOCK_USER":
					case "RESTORE_USER":
					case "BLOCK_LOGIN":
					case "RESTORE_LOGIN":
						// A protocol is shown only if the result is an HtmlResult; the list is
						// reloaded either way.
						var protocol = ((IBackgroundHandler)sender3).Result as HtmlResult;
						if (protocol != null)
						{
							((IShowProtocol)this.View).ShowProtocol(protocol.HtmlCode);
						}
						this.BeginReload();
						break;
				}
			})
			.OnFailed((object s4, Exception e4) => ErrorHelper.ShowAndLogError(e4.Message, e4)));
		}

		private void View_OnSynchronizeUserList(IUserListView sender, ViewEventArgs args)
		{
			// Synchronization runs only after the user answers Yes; a No answer does nothing.
			if (ChooseBox.Show("Выполнить синхронизацию пользователей?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Warning) == ChooseBoxDialogResult.Yes)
			{
				this.BeginBackgroundCommand("Синхронизация списка пользователей...",
					new BackgroundHandlerInViewContextBuilder((IBackgroundHandler sender2, out object result, object[] args2) =>
					{
						result = null;
						// Synchronizes with the same arguments that loaded the list, then reloads
						// it when complete.
						this.SimpleModel.SynchronizeUserList(this.SimpleModel.LoadCommandArguments);
						return true;
					})
					.OnCompleted((Object sender2, CompleteState e2) =>
					{
						this.BeginReload();
					}
					)
					.OnFailed((object sender3, Exception e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
			}
		}

		private void View_EditUser(IUserListView sender, EditBaseDictionaryEntityArgs args)
		{
			// Resolves a UserPresenter2 for the chosen user, passing CopyLink in the identifier
			// with the link.
			var userPresenter = this.DataSource.ResolvePresenter<UserPresenter2>(new UserIdentifier()
			{
				UserLink = args.Link,
				CopyLink = args.CopyLink
			});

			userPresenter.BeginOpen();
		}

		private void View_ShowSystemUsers(IUserListView sender, ViewEventArgs args)
		{
			// The work lambda fills this captured local instead of the out result, and the
			// completion callback reads it.
			DataTable dt = null;
			this.BeginBackgroundCommand("Загрузка списка пользователей...", new BackgroundHandlerInViewContextBuilder(
			(IBackgroundHandler sender2, out object result, object[] args2) =>
			{
				result = null;
				dt = LoadDataModel.GetSystemUsers(this.DataSource, false);
				return true;
			}).OnCompleted((object sender2, CompleteState e2) =>
			{
				// A null table means nothing was loaded, so the view is left as it is.
				if (dt != null)
				{
					this.View.AfterLoadSystemUsers(dt);
				}
			})
			.OnFailed((object sender3, Exception e3) => ErrorHelper.ShowAndLogError(e3.Message, e3))
			);
		}

		private void View_KillUsers(IUserListView sender, KillUseresEventArgs args)
		{
			// The prompt lists the logins joined with commas, and nothing runs unless the answer
			// is Yes.
			if (ChooseBox.Show(string.Format("Удалить сеансы пользователей: {0}?", StringHelper.ToString(args.Logins, ',')), "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Warning) == ChooseBoxDialogResult.Yes)
			{
				this.BeginBackgroundCommand("Удаление сеансов...",
					new BackgroundHandlerInViewContextBuilder((IBackgroundHandler sender2, out object result, object[] args2) =>
					{
						result = null;
						// Logins are handled one by one; an exception from one leaves the rest
						// unprocessed. No completion callback is attached, so the list is not
						// reloaded.
						foreach (var login in args.Logins)
						{
							LoadDataModel.KillUser(this.DataSource, login);
						}
						return true;
					}).OnFailed((object sender3, Exception e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)
					));
			}
		}

		private void View_ClearRights(IUserListView sender, ClearUserRightsEventArgs args)
		{
			// Captured by both lambdas so the completion callback can check what ClearUserRights
			// returned.
			SvodSaveResult saveResult = null;
			this.BeginBackgroundCommand("Очистка прав...",
				new BackgroundHandlerInViewContextBuilder((IBackgroundHandler sender2, out object result, object[] args2) =>
				{
					result = null;
					saveResult = this.SimpleModel.ClearUserRights(args);
					return true;
				})
				.OnCompleted((object s2, CompleteState e2) =>
				{
					// The view is told of the outcome only when ErrorID is non-zero; a zero ID or
					// a null result shows nothing.
					if (saveResult != null && saveResult.ErrorID != 0)
					{
						((IDataActualizationView)this.View).OnOutcomeSaved(saveResult);
					}
				})
				.OnFailed((object sender3, Exception e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)
				));
		}

		private void View_OpenShedule(IUserListView sender, ViewEventArgs args)
		{
			// The schedule and batch-creation presenters are resolved with no identifier and
			// opened without waiting for a result.
			var presenter = this.ResolveSimplePresenter<UserWorkingShedulePresenter>();
			presenter.BeginOpen();
		}

		private void View_BatchCreation(IUserListView sender, ViewEventArgs args)
		{
			var presenter = this.ResolveSimplePresenter<UserBatchCreationPresenter>();
			presenter.BeginOpen();
		}

		#endregion UI Event handlers
	}
}
