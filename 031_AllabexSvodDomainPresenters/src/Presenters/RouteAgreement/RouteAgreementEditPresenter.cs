/*
 * Edits a route agreement model by opening picker dialogs and merging what they return into the
 * model's tables: route users, route forms and their attributes, form table settings, and the
 * description row. GetSelectablePresenterKey maps a selection relation ID to the presenter and
 * context used for picking, and OnValuesSelected switches on the same relation IDs to write the
 * picked values back. The view's budget-hierarchy version request is handled by loading the
 * budget/organization tree in a background command and handing it to the view. After a save
 * without an error code, opened dictionary presenters for the saved entity are asked to reload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.RouteAgreement;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.RouteAgreement;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Svod.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.RouteAgreement
{
	/// <summary>
	/// Presenter for the route agreement edit view, working on RouteAgreementEditModel through
	/// SimpleModel.
	/// </summary>
	public class RouteAgreementEditPresenter : BaseSvodSimplePresenter<IRouteAgreementEditView, RouteAgreementEditModel>
	{
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			// Subscribed after the base wiring, and unsubscribed before the base unwiring, so the
			// two methods mirror each other.
			this.View.LoadBudgetHierarchyVersion += new Allabex.Core.Views.Events.ViewEventHandler<Allabex.Svod.Views.UI.RouteAgreement.IRouteAgreementEditView, Allabex.Svod.Views.UI.BudgetHierarchy.LoadBudgetHierarchyVersionEventArgs>(this.View_LoadBudgetHierarchyVersion);
		}

		public override void UnsubscribeFromViewEvents()
		{
			this.View.LoadBudgetHierarchyVersion -= new Allabex.Core.Views.Events.ViewEventHandler<Allabex.Svod.Views.UI.RouteAgreement.IRouteAgreementEditView, Allabex.Svod.Views.UI.BudgetHierarchy.LoadBudgetHierarchyVersionEventArgs>(this.View_LoadBudgetHierarchyVersion);
			base.UnsubscribeFromViewEvents();
		}

		/// <summary>
		/// Returns null for any relation ID not listed, so the caller gets no presenter for unknown
		/// relations.
		/// </summary>
		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			switch (selectingViewArgs.RelationID)
			{
				case "REPORT_GENERATOR":
					return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter), selectingViewArgs.RelationID);
				case "SVOD_USER_LIST":
				case "SVOD_USER_GROUP_LIST":
					// Both user-list relations open the user admin presenter with their own
					// relation ID, and the frame caption is the text of the current selection.
					return new SelectablePresenterKey(typeof(UserAdmPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier, new FrameContext(FrameType.Css3)
					{
						FrameInfo = new FrameInfo()
						{
							Text = selectingViewArgs.Current.ToString()
						}
					});
				// Current must be a SerializableDictionary<String, Int32> holding LINK_FORM and
				// LINK_ROUTE_AGREEMENT_FORM; otherwise the cast or the key lookup throws. The
				// settings presenter also receives this model's route link and its RouteUsers
				// table.
				case "NASTR_FORM":
					SerializableDictionary<String, Int32> d = (SerializableDictionary<String, Int32>)selectingViewArgs.Current;
					return new SelectablePresenterKey(typeof(RouteAgreementFormNastrPresenter), "ROUTE_AGREEMENT_FORM_NASTR",
						new RouteAgreementFormNastrIdentifier()
						{
							FormLink = Convert.ToInt32(d["LINK_FORM"]),
							RouteAgreementFormLink = Convert.ToInt32(d["LINK_ROUTE_AGREEMENT_FORM"]),
							RouteAgreementLink = this.SimpleModel.OutcomeIdentifier.RouteAgreementLink,
							RouteUsers = this.SimpleModel.RouteUsers
						}, null);
				case "UNIDICT_SELECT":
					return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter));
				case "DICTIONARY_SAVED_FORM_STATUS":
					return new SelectablePresenterKey(typeof(SavedFormStatusesDictionaryPresenter));
				case "USERS":
					// The curator user picker reuses the user admin presenter with the
					// SVOD_USER_LIST relation, while the result is handled below under the USERS
					// case.
					return new SelectablePresenterKey(typeof(UserAdmPresenter), "SVOD_USER_LIST", selectingViewArgs.OutcomeIdentifier, new FrameContext(FrameType.Css3)
					{
						FrameInfo = new FrameInfo()
						{
							Text = selectingViewArgs.Current.ToString()
						}
					});
				case "CURATOR_GROUP":
					// The curator group picker reuses the same presenter with the
					// SVOD_USER_GROUP_LIST relation, and its result is handled under
					// CURATOR_GROUP.
					return new SelectablePresenterKey(typeof(UserAdmPresenter), "SVOD_USER_GROUP_LIST", selectingViewArgs.OutcomeIdentifier, new FrameContext(FrameType.Css3)
					{
						FrameInfo = new FrameInfo()
						{
							Text = selectingViewArgs.Current.ToString()
						}
					});
				default:
					return null;
			}
		}

		public override void OnSaved(object sender, Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
		{
			Allabex.Svod.Utils.Structures.SvodSaveResult svodSaveResult = args.SaveResult as Allabex.Svod.Utils.Structures.SvodSaveResult;
			// The reload runs only when the result is an SvodSaveResult with ErrorID 0.
			// base.OnSaved runs in every case.
			if (svodSaveResult != null && svodSaveResult.ErrorID == 0)
			{
				BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>.TryReloadOpenedPresenter<BaseDictionaryPresenter, BaseDictionaryModel, IBaseDictionaryView>(this.DataSource, this.SimpleModel.EntityID.Value);
			}

			base.OnSaved(sender, args);
		}

		public override void OnValuesSelected(object sender, Allabex.Core.Collections.DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
		{
			var relationID = modifyingContext.RelationID;
			switch (relationID)
			{
				// Adds each picked user that is not yet in RouteUsers. For example, if user 5 is
				// already present and users 5 and 7 are picked, only 7 is added.
				case "SVOD_USER_LIST":
					foreach (SerializableDictionary<string> item in (DictionaryList)selectedValues)
					{
						var userLink = Convert.ToInt32(item["LINK_USER"]);
						if (this.SimpleModel.RouteUsers.Select(String.Format("[{0}] = {1}", SvodFields.USER_LINK_FIELD, userLink)).Length == 0)
						{
							var row = this.SimpleModel.RouteUsers.NewRow();

							// Defaults are set first, so any picker field whose key matches a
							// column overwrites them.
							row["ORDER"] = 0;
							row[SvodFields.ALL_CHECK_FIELD] = false;
							row[SvodFields.ROUTE_AGREEMENT_LINK_FIELD] = this.SimpleModel.OutcomeIdentifier.RouteAgreementLink;
							// IS_ROLE false marks the row as a single user; the group branch below
							// sets true.
							row[SvodFields.IS_ROLE_COLUMN_NAME] = false;

							foreach (var field in item)
							{
								if (row.Table.Columns.Contains(field.Key))
								{
									row[field.Key] = field.Value;
								}
							}
							this.SimpleModel.RouteUsers.Rows.Add(row);
							row.EndEdit();
						}
					}
					break;
				case "SVOD_USER_GROUP_LIST":
					foreach (SerializableDictionary<string> item in (DictionaryList)selectedValues)
					{
						var userLink = Convert.ToInt32(item["LINK_USER"]);
						if (this.SimpleModel.RouteUsers.Select(String.Format("[{0}] = {1}", SvodFields.USER_LINK_FIELD, userLink)).Length == 0)
						{
							var row = this.SimpleModel.RouteUsers.NewRow();

							row["ORDER"] = 0;
							row[SvodFields.ALL_CHECK_FIELD] = false;
							row[SvodFields.ROUTE_AGREEMENT_LINK_FIELD] = this.SimpleModel.OutcomeIdentifier.RouteAgreementLink;
							// Same flow as the user list, but the added rows are flagged as roles
							// (groups).
							row[SvodFields.IS_ROLE_COLUMN_NAME] = true;

							foreach (var field in item)
							{
								if (row.Table.Columns.Contains(field.Key))
								{
									row[field.Key] = field.Value;
								}
							}
							this.SimpleModel.RouteUsers.Rows.Add(row);
							row.EndEdit();
						}
					}
					break;
				// Adds the picked forms to RouteForms. The duplicate check only counts rows whose
				// ATTRIBUTES is null or empty, so a form already present with attributes can be
				// added again.
				case "REPORT_GENERATOR":
					List<DataRow> newRows = new List<DataRow>();
					foreach (SerializableDictionary<string> item in (DictionaryList)selectedValues)
					{
						var formLink = Convert.ToInt32(item["LINK_FORM"]);
						if (this.SimpleModel.RouteForms.Select(String.Format("[{0}] = {1} AND ([ATTRIBUTES] IS NULL OR [ATTRIBUTES] = '')", SvodFields.FORM_LINK_FIELD, formLink)).Length == 0)
						{
							var row = this.SimpleModel.RouteForms.NewRow();
							row[SvodFields.ROUTE_AGREEMENT_LINK_FIELD] = this.SimpleModel.OutcomeIdentifier.RouteAgreementLink;
							// The new form row gets a link from GetFakeLink. The attribute rows
							// created below copy this link, which ties them to the form row.
							row[SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD] = SvodConstants.GetFakeLink();

							foreach (var field in item)
							{
								if (row.Table.Columns.Contains(field.Key))
								{
									row[field.Key] = field.Value;
								}
							}
							// newRows keeps only the rows added by this selection, so the
							// background step loads attributes for these forms alone.
							newRows.Add(row);
							this.SimpleModel.RouteForms.Rows.Add(row);
							row.EndEdit();
						}
					}

					// In the background, each new form's task attributes are loaded, and one
					// RouteFormsAttribute row is added per attribute with its name and dictionary
					// link/column order taken from the attribute description. If this step fails,
					// the form rows already added stay in RouteForms.
					this.BeginBackgroundCommand("Настройка...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out Object result, Object[] parameters)
					{
						result = null;
						foreach (var row in newRows)
						{
							var formLink = Convert.ToInt32(row[SvodFields.FORM_LINK_FIELD]);
							foreach (DataRow taskRow in LoadDataModel2.GetFormTaskAttributes(bghandler, formLink, new LoadDataContext2(this.DataSource)).Rows)
							{
								DataRow rfattrRow = this.SimpleModel.RouteFormsAttribute.NewRow();
								var attrLink = Allabex.Core.Utils.Utils.ConvertToInt(taskRow[SvodFields.ATTRIBUTE_LINK_FIELD]);
								var attrDescr = this.SimpleModel.GetAttributeDescription(attrLink);
								rfattrRow[SvodFields.NAME_FIELD] = attrDescr.Name;
								rfattrRow[SvodFields.ROUTE_AGREEMENT_LINK_FIELD] = row[SvodFields.ROUTE_AGREEMENT_LINK_FIELD];
								rfattrRow[SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD] = row[SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD];
								rfattrRow[SvodConstants.DictionRowNames.LINK_DICTION_ROW_NAME] = attrDescr.DictionLink.HasValue ? (object)attrDescr.DictionLink.Value : (object)DBNull.Value;
								rfattrRow[SvodConstants.DictionRowNames.DICTION_COL_ORDER_ROW_NAME] = attrDescr.DictionColOrder.HasValue ? (object)attrDescr.DictionColOrder.Value : (object)DBNull.Value;
								rfattrRow[SvodFields.ATTRIBUTE_LINK_FIELD] = attrLink;

								this.SimpleModel.RouteFormsAttribute.Rows.Add(rfattrRow);
							}
						}
						return true;
					}).OnFailed(delegate(Object s3, Exception e3)
					{
						Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при настройке формы", e3);
					}), null);
					break;
				// Rebuilds RouteFormsTables and RouteFormTableCheckObjects from the settings
				// presenter's Types and NastrData, so sender must be a
				// RouteAgreementFormNastrPresenter.
				case "NASTR_FORM":
					this.SimpleModel.RouteFormsTables.Clear();
					this.SimpleModel.RouteFormTableCheckObjects.Clear();
					RouteAgreementFormNastrPresenter frmNastrPres = (RouteAgreementFormNastrPresenter)sender;
					// The flag comes only from the first selected value's ALL_FORM column.
					bool addNewForm = Convert.ToBoolean(((DictionaryList)selectedValues)[0][SvodFields.ALL_FORM_COLUMN_NAME]);
					var currFormLink = ((Dictionary<string, Int32>)modifyingContext.Current)[SvodConstants.DictionRowNames.LINK_ROUTE_AGREEMENT_FORM_ROW_NAME];
					if (addNewForm)
					{
						// Select returns an array snapshot, so deleting rows inside the loop does
						// not disturb the iteration.
						var toRmv = frmNastrPres.SimpleModel.Types.Select(String.Format("[{0}] = {1}", SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD, currFormLink));
						for (Int32 i = 0; i < toRmv.Length; i++)
						{
							DataRow toRmvRow = toRmv[i];
							var lnkLink = Allabex.Core.Utils.Utils.ConvertToInt(toRmvRow["LINK_ROUTE_AGREEMENT_FORM_TYPE_LINK"]);
							// For a new outcome, the linked NastrData rows and the type row are
							// deleted and accepted, which removes them outright. For an existing
							// outcome, the type row is only marked Deleted.
							if (this.SimpleModel.OutcomeIdentifier.IsNewOutcome)
							{
								foreach (DataRow row in frmNastrPres.SimpleModel.NastrData.Select(string.Format("[{0}] = {1}", "LINK_ROUTE_AGREEMENT_FORM_TYPE_LINK", lnkLink)))
								{
									row.Delete();
									row.AcceptChanges();
								}
							}
							toRmvRow.Delete();
							if (this.SimpleModel.OutcomeIdentifier.IsNewOutcome)
							{
								toRmvRow.AcceptChanges();
							}
						}
					}
					foreach (DataRow insTypeRow in frmNastrPres.SimpleModel.Types.Rows)
					{
						this.SimpleModel.RouteFormsTables.ImportRow(insTypeRow);
					}
					foreach (DataRow insTypelnkRow in frmNastrPres.SimpleModel.NastrData.Rows)
					{
						this.SimpleModel.RouteFormTableCheckObjects.ImportRow(insTypelnkRow);
					}
					((IActivateSaveButton)this.View).ActivateSaveButton();
					this.View.PaintFormRow(currFormLink);
					break;
				// Fills the picked dictionary values into a form's attributes. Nothing happens
				// unless Current is a DataRow.
				case "UNIDICT_SELECT":
				{
					DataRow uniDictRow = modifyingContext.Current as DataRow;
					if (uniDictRow == null)
						break;
					AttributeDescription attribute;
					Int32 attrLink = Allabex.Core.Utils.Utils.ConvertToInt(uniDictRow[SvodFields.ATTRIBUTE_LINK_FIELD]);
					attribute = base.SimpleModel.GetAttributeDescription(attrLink);
					Int32 formLink = Allabex.Core.Utils.Utils.ConvertToInt(uniDictRow[SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD]);
					// The first picked item fills the current form, and each further item fills a
					// new copy of it. For example, picking 3 items leaves the original with item 0
					// and two copies with items 1 and 2.
					for (Int32 s = 0; s < ((DictionaryList)selectedValues).Count; s++)
					{
						if (s != 0)
						{
							formLink = base.SimpleModel.CopyFormRow(formLink);
						}

						DataRow[] formAttributeRows = base.SimpleModel.RouteFormsAttribute.Select(String.Format("{0}={1}", SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD, formLink));

						// Keeps the form's attributes that use the same dictionary as the chosen
						// attribute. An attribute link missing from AttributesDictionary makes the
						// [0] index throw.
						List<AttributeDescription> formDictionaryAttributes = formAttributeRows.Select(a => Convert.ToInt32(a[SvodFields.ATTRIBUTE_LINK_FIELD])).Select(a => new AttributeDescription(base.SimpleModel.AttributesDictionary.Select(String.Format("[{0}]={1}", SvodFields.ATTRIBUTE_LINK_FIELD, a))[0])).Where(a => a.DictionLink == attribute.DictionLink).ToList();

						for (Int32 i = 0; i < formAttributeRows.Length; i++)
						{
							DataRow formAttribute = formAttributeRows[i];
							var aLink = Allabex.Core.Utils.Utils.ConvertToInt(formAttribute[SvodFields.ATTRIBUTE_LINK_FIELD]);
							AttributeDescription attrDescr;
							if (aLink == attribute.AttributeLink)
								attrDescr = attribute;
							else
								attrDescr = formDictionaryAttributes.FirstOrDefault(a => a.AttributeLink == aLink);
							// Attributes not bound to that dictionary are left untouched.
							if (attrDescr == null)
								continue;

							var dictRow = ((DictionaryList)selectedValues)[(Int32)s];
							Byte? dictonColOrder = (Byte?)attrDescr.DictionColOrder;
							// A column order of null or 0 takes the CODE field, otherwise COL plus
							// the order. For example, order 3 reads "COL3".
							formAttribute[SvodFields.VALUE_FIELD] = dictRow[dictonColOrder.GetValueOrDefault() == 0 ? SvodFields.CODE_FIELD : String.Format("COL{0}", attrDescr.DictionColOrder)];
						}
						if (s != 0)
						{
							// Only copied forms need their attribute field rebuilt after filling.
							this.SimpleModel.SetFormAttributeField(formLink);
						}
					}

					break;
				}
				// Stores the picked status codes joined by commas in the first description row.
				// For example, codes 1 and 4 give "1,4".
				case "DICTIONARY_SAVED_FORM_STATUS":
					DataRow frmDescRow = this.SimpleModel.RouteDescription.Rows[0];
					var statsVal = Allabex.Utilities.StringHelper.ToString(((DictionaryList)selectedValues).Select(sv => sv[SvodFields.CODE_FIELD].ToString()), ",");
					frmDescRow["STATUSES"] = statsVal;
					((ISelectedView)this.View).Select(sender, selectedValues, modifyingContext, base.SimpleModel);
					break;
				// A curator user and a curator group exclude each other: setting the user clears
				// the group fields. Only the first picked value is used.
				case "USERS":
					var curUserRow = this.SimpleModel.RouteDescription.Rows[0];
					curUserRow[SvodFields.CURATOR_USER_LINK_FIELD] = ((DictionaryList)selectedValues)[0][SvodFields.USER_LINK_FIELD];
					curUserRow[SvodFields.CURATOR_USER_NAME_FIELD] = ((DictionaryList)selectedValues)[0][SvodFields.LOGIN_FIELD];
					curUserRow[SvodFields.CURATOR_GROUP_LINK_FIELD] = DBNull.Value;
					curUserRow[SvodFields.CURATOR_GROUP_NAME_FIELD] = DBNull.Value;
					((ISelectedView)this.View).Select(sender, selectedValues, modifyingContext, base.SimpleModel);
					break;
				// Setting the curator group clears the curator user fields, mirroring the USERS
				// case.
				case "CURATOR_GROUP":
					var curGroupRow = this.SimpleModel.RouteDescription.Rows[0];
					curGroupRow[SvodFields.CURATOR_GROUP_LINK_FIELD] = ((DictionaryList)selectedValues)[0][SvodFields.USER_LINK_FIELD];
					curGroupRow[SvodFields.CURATOR_GROUP_NAME_FIELD] = ((DictionaryList)selectedValues)[0][SvodFields.LOGIN_FIELD];
					curGroupRow[SvodFields.CURATOR_USER_LINK_FIELD] = DBNull.Value;
					curGroupRow[SvodFields.CURATOR_USER_NAME_FIELD] = DBNull.Value;
					((ISelectedView)this.View).Select(sender, selectedValues, modifyingContext, base.SimpleModel);
					break;
			}


			// The base handler runs for every relation ID, including ones not handled above.
			base.OnValuesSelected(sender, selectedValues, modifyingContext);
		}

		#region ViewEvents
		/// <summary>
		/// The locals versions, tree and versionLink are filled inside the background delegate and
		/// read by the completion callback.
		/// </summary>
		private void View_LoadBudgetHierarchyVersion(IRouteAgreementEditView sender, Allabex.Svod.Views.UI.BudgetHierarchy.LoadBudgetHierarchyVersionEventArgs args)
		{
			DataTable versions = null;
			DataTable tree = null;
			Int32 versionLink = args.VersionLink;
			base.BeginBackgroundCommand("Загрузка дерева организаций и бюджетов...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out Object result, Object[] parameters)
			{
				result = null;
				versions = LoadDataModel2.GetBudgetTreeVersionsList(bghandler, new LoadDataContext2(this.DataSource));
				DateTime? versionDate = null;
				// A version link of 0 means the newest version. Otherwise the date of the given
				// version is looked up. If there are no versions or the link is unknown, there is
				// no date and no tree is loaded.
				if (versionLink == 0)
				{
					if (versions.Rows.Count > 0)
					{
						// Sorting all rows by DATE descending puts the latest version first.
						var row = versions.Select(String.Empty, "[DATE] DESC")[0];
						versionLink = (Int32)row["LINK_HISTORY"];
						versionDate = (DateTime)row[SqlConstants.DateColumnName.DATE_COLUMN_NAME];
					}
				}
				else
				{
					var version = versions.Select(String.Format("[{0}] = {1}", "LINK_HISTORY", versionLink));
					if (version.Length > 0)
					{
						versionDate = (DateTime)version[0][SqlConstants.DateColumnName.DATE_COLUMN_NAME];
					}
				}
				if (versionDate != null)
				{
					// Administrators get the admin tree and other users get the user tree. Both
					// are then combined with the budget, organization (as of the version date) and
					// organization type dictionaries.
					if (SvodApplication.CurrentUser.IsAdministrator)
					{
						tree = LoadDataModel2.GetBudgetTreeForAdmin(bghandler, versionLink, new LoadDataContext2(this.DataSource));
					}
					else
					{
						tree = LoadDataModel2.GetBudgetTreeForUser(bghandler, versionLink, new LoadDataContext2(this.DataSource));
					}
					tree = BudgetHierarchyModel2.ConfigureVersionsTable(bghandler, this.DataSource, tree, LoadDataModel2.GetDictBudgets(bghandler, null, new LoadDataContext2(this.DataSource)), LoadDataModel2.GetDictOrganizations(bghandler, null, versionDate, new LoadDataContext2(this.DataSource)), LoadDataModel2.GetDictOrgTypes(bghandler, null, new LoadDataContext2(this.DataSource)));
				}
				Allabex.Svod.Utils.Utils.DataSetUtils.AddColumn(tree, SvodFields.CHECKED_COLUMN_NAME, typeof(Boolean));
				if (tree != null)
				{
					foreach (DataRow dr in tree.Rows)
					{
						dr[SvodFields.CHECKED_COLUMN_NAME] = false;
						// A row is checked only if it has both a budget and an organization link
						// and that pair is already in RouteBudgetTree. All other rows stay
						// unchecked.
						if (!(Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(dr[SvodFields.BUDGET_LINK_FIELD]) || Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(dr[SvodFields.ORGANIZATION_LINK_FIELD])))
						{
							dr[SvodFields.CHECKED_COLUMN_NAME] = (this.SimpleModel.RouteBudgetTree.Select(String.Format("[{0}]={1} AND [{2}]={3}", SvodFields.BUDGET_LINK_FIELD, dr[SvodFields.BUDGET_LINK_FIELD], SvodFields.ORGANIZATION_LINK_FIELD, dr[SvodFields.ORGANIZATION_LINK_FIELD])).Length != 0);
						}
						dr.EndEdit();
					}
				}
				return true;
			}).OnCompleted(delegate(object s2, CompleteState e2)
			{
				// The result is passed to the view only if its context is still alive. The
				// resolved versionLink is passed, so the default of 0 comes back as the version
				// actually loaded.
				if (!(ViewContext.IsDisposed))
				{
					sender.AfterLoadBudgetTree(versions, tree, versionLink);
				}
			}).OnFailed(delegate(Object s3, Exception e3)
			{
				// A failure in loading or building the tree is reported through the shared error
				// display.
				Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при построении дерева организаций и бюджетов", e3);
			}), null);
		}
		#endregion
	}
}
