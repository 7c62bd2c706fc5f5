/*
 * Runs import tasks that fetch report data for saved forms from a remote budgetary-data SOAP
 * service and pass it to a database function. Each public task reads the service URL and polling
 * limits from options, picks which organizations to query, and calls GetBashFinXml for each one.
 * That method checks the form and the organization's requisites, then calls the request, status
 * and result helpers in that order. Responses go into a temporary table, dbo.rk_bf_import_report
 * processes them, and a protocol string shared with the completion callback is shown as HTML
 * before the view reloads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.BudgetHierarchy;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Webservice.Lib.Client;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Holds only static task entry points and helpers, with no shared state. Each task keeps its
    /// own protocol variables, which are captured by its lambdas.
    /// </summary>
    public static class BashFinTasks
    {
        /// <summary>
        /// Imports one response per saved form for the form's own organization. useInn is true and
        /// getByPPP is false, so GetBashFinXml clears the PPP and the plain INN/KPP request is sent
        /// even though useManagerRequest is true.
        /// </summary>
        [Task("Svod.ImportBashFin")]
        public static void ImportBashFin(ISimplePresenter presenter, List<SavedFormOpenInfo> savedForms)
        {
            // A null or empty list starts nothing, so no background command, protocol window or
            // reload happens.
            if (savedForms == null || savedForms.Count == 0) return;
            // Captured by both the background lambda and the completion callback; it carries HTML
            // text from the worker to the view, and the callback reads it only after the work has
            // ended.
            var protocol = string.Empty;
            // The background work and the completion callback are chained through the builder;
            // progress goes to BaseSvodPresenterUtils.OnProgress.
            presenter.BeginBackgroundCommand(
				"Импорт данных",
				BghInViewContextBuilder.FromBackgroundCommand(
					(IBackgroundHandler bghandler, out object result, object[] parameters) =>
					 {
						 // Options are resolved once per task from the presenter's data source,
						 // not per saved form; the defaults below apply when a value is absent.
						 var values = LoadDataModel2.GetCalculatedOptionsValues(
							bghandler,
							new List<string> { "BASH_FIN_URL", "BASH_FIN_IMPORT_COUNT", "BASH_FIN_IMPORT_INTERVAL" },
							new LoadDataContext2(presenter.DataSource)
						);

						 // With the defaults, GetBashFinXml waits 10 seconds before each status
						 // call and makes at most 11 calls.
						 var settings = new BashFinImportSettings
						 {
							 Url = SvodOptionsModel.GetStringValue(values, "BASH_FIN_URL", "http://bashfin.bashkortostan.ru/ws/BudgetaryDataService.svc"),
							 ImportCount = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_COUNT", 10)),
							 ImportInterval = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_INTERVAL", 10))
						 };

						 // Forms are handled one after another, and each gets its own request, SQL
						 // batch and database call.
						 foreach (var savedForm in savedForms)
						 {
							 // An empty string here covers every failure: missing attribute,
							 // missing requisites, no request id, polling that ran out, failed
							 // status or a transport error. Any details are already appended to
							 // protocol by the helpers.
							 var xml = GetBashFinXml(bghandler, settings, savedForm, false, true, true, ref protocol);
							 if (!string.IsNullOrEmpty(xml))
							 {
								 // The temporary table is created with if not exists, so later
								 // batches reuse it. The batch inserts the response with year and
								 // links, then calls the report function in the same query.
								 var sql = new StringBuilder("create temporary table if not exists tmp_bf_import_report(xml_data xml, year int, link_budget int, link_organization int);");
								 sql.AppendLine(string.Format("insert into tmp_bf_import_report values({0}, {1}, {2}, {3});",
															xml.ToDBAwareString(),
															savedForm.PeriodYear,
															savedForm.BudgetLink,
															savedForm.OrganizationLink
					 ));
								 // Each task passes its own name string here, one of
								 // ImportBashFin, ImportBashFinTree, ImportBashFinOneLevel,
								 // ImportFromLowBudgets or ImportFromMO.
								 sql.AppendLine(string.Format("select dbo.rk_bf_import_report({0}, {1});", savedForm.SavedFormLink, "ImportBashFin".ToDBAwareString()));
								 // Replaces the status text left by the per-organization polling
								 // messages.
								 ModelUtils.ShowBgState(bghandler, 0, "Импорт данных");
								 // Runs against the saved form's own data source, which may differ
								 // from the presenter's data source used for options.
								 var res = LoadDataModel2.ExecuteQuery(bghandler, string.Empty, sql.ToString(), new LoadDataContext2(savedForm.DataSource));
								 if (res != null && res.Tables.Count > 0 && res.Tables[0].Rows.Count > 0)
								 {
									 // The first cell of the first row returned by the function
									 // becomes the protocol text.
									 protocol = res.Tables[0].Rows[0][0].ToString();
								 }
							 }
							 else
							 {
								 protocol += "Не удалось получить данные";
							 }
						 }

						 // No result object is produced, and true is returned on every path that
						 // reaches here, including forms that failed.
						 result = null;
						 return true;
					 }
                ).OnCompleted(
				(object s, CompleteState e) =>
				{
					// Only a successful completion shows the protocol and reloads; any other state
					// shows nothing.
					if (e == CompleteState.Success)
					{
						if (!string.IsNullOrEmpty(protocol))
						{
							((IBaseSvodView)presenter.View).ShowHtmlProtocol(protocol);
						}
						// The reload runs whether or not there is protocol text.
						presenter.BeginReload();
					}
				}
				).OnProgress(BaseSvodPresenterUtils.OnProgress)
			);
        }

		/// <summary>
		/// Queries every open organization leaf below the saved form's node in the budget
		/// hierarchy, filtered by organization type for some form codes. All their responses go to
		/// the report function in one batch per saved form. Requests use INN and KPP in the plain
		/// variant, because getByPPP and useManagerRequest are both false.
		/// </summary>
		[Task("Svod.ImportBashFinTree")]
		public static void ImportBashFinTree(ISimplePresenter presenter, List<SavedFormOpenInfo> savedForms)
		{
			if (savedForms == null || savedForms.Count == 0) return;
			var protocol = string.Empty;
			// orgProtocol gets one line per queried leaf, and protocol collects helper and
			// database messages. The two are joined at the end with the leaf lines first.
			var orgProtocol = string.Empty;
			presenter.BeginBackgroundCommand(
				"Импорт данных",
				BghInViewContextBuilder.FromBackgroundCommand(
					(IBackgroundHandler bghandler, out object result, object[] parameters) =>
					{
						// Assigned first so that the out parameter is set on every return path
						// below.
						result = null;
						var values = LoadDataModel2.GetCalculatedOptionsValues(
						   bghandler,
						   new List<string> { "BASH_FIN_URL", "BASH_FIN_IMPORT_COUNT", "BASH_FIN_IMPORT_INTERVAL" },
						   new LoadDataContext2(presenter.DataSource)
					   );

						var settings = new BashFinImportSettings
						{
							Url = SvodOptionsModel.GetStringValue(values, "BASH_FIN_URL", "http://bashfin.bashkortostan.ru/ws/BudgetaryDataService.svc"),
							ImportCount = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_COUNT", 10)),
							ImportInterval = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_INTERVAL", 10))
						};
						var attributes = LoadDataModel2.GetDictAttributes(bghandler, new LoadDataContext2(presenter.DataSource));
						// DataTable.Select returns the dictionary rows whose code equals
						// SUPPORT_BASHFIN_IMPORT.
						var rows = attributes.Select("code='SUPPORT_BASHFIN_IMPORT'");
						var context = new LoadDataContext2(presenter.DataSource);
						// Maps organization type link to type code for the type filter below;
						// ToDictionary throws if two rows share a link.
						var orgTypes = LoadDataModel2.GetDictOrgTypes(bghandler, null, context).Rows.Cast<DataRow>().ToDictionary(r => r["link_organization_type"].ConvertToInt(), r => r["code"].ToString());
						// Without that attribute the whole loop is skipped and the task ends with
						// an empty protocol.
						if (rows.Length > 0)
						{
							var link = Convert.ToInt32(rows[0]["LINK_ATTRIBUTE"]);
							foreach (var savedForm in savedForms)
							{
								// The hierarchy is requested for the end date of the form's
								// period.
								var tree = BudgetHierarchyModel.GetTree(bghandler, savedForm.DataSource, savedForm.Period.EndDate, null);
								// The node must match on both budget and organization link. If
								// none matches, the batch holds only the table creation and the
								// function call.
								var node = tree.Value.Nodes.Find(n => n.Data.BudgetLink == savedForm.BudgetLink && n.Data.OrganizationLink == savedForm.OrganizationLink);
								var sql = new StringBuilder("create temporary table if not exists tmp_bf_import_report(xml_data xml, year int, link_budget int, link_organization int);");
                                List<string> DirOrgPPPs = new List<string>(20);
                                DirOrgPPPs.Add("");
                                if (node != null)
                                {
									// GetLeafs returns only childless nodes at any depth.
									// Intermediate nodes and the start node itself are never
									// queried.
									var children = GetLeafs(node);
									// Closed organizations and non-organization leaves are
									// skipped; ToList takes a snapshot before the loop.
									foreach (var child in children.Where(n => n.Data.Type == BudgetHierarchyItemType.Organization && !n.Data.IsClosed).ToList())
									{
										// Rows[0] assumes the organization dictionary returns at
										// least one row for the leaf's link.
										var res = LoadDataModel2.GetDictOrganizations(bghandler, new int?(child.Data.OrganizationLink), null, context);
										string dirOrgType;
										// If the type link is missing from the map, dirOrgType
										// stays null, and null fails both type checks below.
										orgTypes.TryGetValue(res.Rows[0]["link_organization_type"].ConvertToInt(), out dirOrgType);
										// Form codes starting with 05031 keep only type КУ, those
										// starting with 05037 keep only АУ or БУ, and any other
										// form code keeps all types. For example, a БУ
										// organization is skipped for a 05031 form but queried for
										// a 05037 form.
										if (savedForm.FormCode.StartsWith("05031") && dirOrgType != "КУ") continue;
										if (savedForm.FormCode.StartsWith("05037") && dirOrgType != "АУ" && dirOrgType != "БУ") continue;
										// The new SavedFormOpenInfo takes the leaf's budget,
										// organization and hierarchy links with the parent form's
										// data source, form link and period. GetBashFinXml
										// therefore checks the parent form's attributes but the
										// leaf's requisites.
										var budgetXml = GetBashFinXml(bghandler, settings, new SavedFormOpenInfo
										{
											DataSource = savedForm.DataSource,
											FormLink = savedForm.FormLink,
											BudgetLink = child.Data.BudgetLink ?? 0,
											BudgetCode = child.Data.BudgetCode,
											OrganizationLink = child.Data.OrganizationLink,
											PeriodYear = savedForm.PeriodYear,
											PeriodType = savedForm.PeriodType,
											PeriodNumber = savedForm.PeriodNumber,
											BudgetHierarchyLink = child.Data.BudgetHierarchyLink
										}, false, true, false, ref protocol);

										if (!string.IsNullOrEmpty(budgetXml))
										{
											// Each leaf's response is stored under the leaf's own
											// budget and organization links with the parent form's
											// year; a null budget link becomes 0.
											sql.AppendLine(string.Format("insert into tmp_bf_import_report values({0}, {1}, {2}, {3});",
												budgetXml.ToDBAwareString(),
												savedForm.PeriodYear,
												child.Data.BudgetLink ?? 0,
												child.Data.OrganizationLink
                                            ));
											// Lines end with <br> because the protocol is
											// displayed as HTML.
											orgProtocol += string.Format("Организация «{0}»: данные получены<br>", child.Data.OrganizationName);
										}
										else
										{
											orgProtocol += string.Format("Не удалось получить данные: {0}<br>", child.Data.OrganizationName);
										}
									}
								}
								// The function call is appended for every saved form, even when no
								// leaf row was inserted.
								sql.AppendLine(string.Format("select dbo.rk_bf_import_report({0}, {1});", savedForm.SavedFormLink, "ImportBashFinTree".ToDBAwareString()));
								ModelUtils.ShowBgState(bghandler, 0, "Импорт данных");
								var ds = LoadDataModel2.ExecuteQuery(bghandler, string.Empty, sql.ToString(), new LoadDataContext2(savedForm.DataSource));
								if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
								{
									protocol = ds.Tables[0].Rows[0][0].ToString();
								}
							}
						}
						// Also runs when the attribute is missing, and then yields an empty
						// protocol.
						protocol = orgProtocol + protocol;
						return true;
					}
				).OnCompleted(
				(s, e) =>
				{
					if (e == CompleteState.Success)
					{
						if (!string.IsNullOrEmpty(protocol))
						{
							((IBaseSvodView)presenter.View).ShowHtmlProtocol(protocol);
						}
						presenter.BeginReload();
					}
				}
				).OnProgress(BaseSvodPresenterUtils.OnProgress)
			);
		}

        /// <summary>
        /// Queries only the direct organization children of the saved form's node. Each child first
        /// gets its own INN/KPP request, stored under the child's links. Then, once per distinct
        /// PPP among the children, a manager request with getByPPP set is sent and stored under the
        /// parent form's links.
        /// </summary>
        [Task("Svod.ImportBashFinOneLevel")]
        public static void ImportBashFinOneLevel(ISimplePresenter presenter, List<SavedFormOpenInfo> savedForms)
        {
            if (savedForms == null || savedForms.Count == 0) return;
            var protocol = string.Empty;
	        var orgProtocol = string.Empty;
			presenter.BeginBackgroundCommand(
				"Импорт данных",
				BghInViewContextBuilder.FromBackgroundCommand(
					(IBackgroundHandler bghandler, out object result, object[] parameters) =>
					{
						var values = LoadDataModel2.GetCalculatedOptionsValues(
						   bghandler,
						   new List<string> { "BASH_FIN_URL", "BASH_FIN_IMPORT_COUNT", "BASH_FIN_IMPORT_INTERVAL" },
						   new LoadDataContext2(presenter.DataSource)
					   );

						var settings = new BashFinImportSettings
						{
							Url = SvodOptionsModel.GetStringValue(values, "BASH_FIN_URL", "http://bashfin.bashkortostan.ru/ws/BudgetaryDataService.svc"),
							ImportCount = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_COUNT", 10)),
							ImportInterval = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_INTERVAL", 10))
						};
						var attributes = LoadDataModel2.GetDictAttributes(bghandler, new LoadDataContext2(presenter.DataSource));
						var rows = attributes.Select("code='SUPPORT_BASHFIN_IMPORT'");
						// Uses the same attribute check as the tree task; without the attribute,
						// no form is processed.
						if (rows.Length > 0)
						{
							var link = Convert.ToInt32(rows[0]["LINK_ATTRIBUTE"]);
							foreach (var savedForm in savedForms)
							{
								var tree = BudgetHierarchyModel.GetTree(bghandler, savedForm.DataSource, savedForm.Period.EndDate, null);
								var node = tree.Value.Nodes.Find(n => n.Data.BudgetLink == savedForm.BudgetLink && n.Data.OrganizationLink == savedForm.OrganizationLink);
								var sql = new StringBuilder("create temporary table if not exists tmp_bf_import_report(xml_data xml, year int, link_budget int, link_organization int);");
								string xml;
                                List<string> DirOrgPPPs = new List<string>(20);
                                DirOrgPPPs.Add("");
                                if (node != null)
                                {
									// Unlike the tree task, this does not skip closed
									// organizations and has no form-code filter.
									var children = node.DirectChildren.Nodes.Where(n => n.Data.Type == BudgetHierarchyItemType.Organization).ToList();
									foreach(var child in children)
									{
										// getByPPP is false here, so GetBashFinXml clears the PPP
										// and sends the plain INN/KPP request even though
										// useManagerRequest is true.
										xml = GetBashFinXml(bghandler, settings, new SavedFormOpenInfo
										{
											DataSource = savedForm.DataSource,
											FormLink = savedForm.FormLink,
											BudgetLink = child.Data.BudgetLink ?? 0,
											BudgetCode = child.Data.BudgetCode,
											OrganizationLink = child.Data.OrganizationLink,
											PeriodYear = savedForm.PeriodYear,
											PeriodType = savedForm.PeriodType,
											PeriodNumber = savedForm.PeriodNumber,
											BudgetHierarchyLink = child.Data.BudgetHierarchyLink
										}, false, true, true, ref protocol);

										if (!string.IsNullOrEmpty(xml))
										{
											sql.AppendLine(string.Format("insert into tmp_bf_import_report values({0}, {1}, {2}, {3});",
												xml.ToDBAwareString(),
												savedForm.PeriodYear,
												child.Data.BudgetLink ?? 0,
												child.Data.OrganizationLink
                                            ));
											orgProtocol += string.Format("Организация «{0}»: данные получены<br>", child.Data.OrganizationName);
										}
										else
										{
											orgProtocol += string.Format("<br>Не удалось получить данные: {0}", child.Data.OrganizationName);
										}
										
										// The list is seeded with an empty string, so children
										// with an empty PPP never trigger a second request. For
										// example, children with PPP 801, 801 and empty give one
										// manager request, made while handling the first child.
										// The list is new for each saved form.
										var ppp = child.Data.OrganizationPPP;
										if (DirOrgPPPs.IndexOf(ppp) >= 0) continue;
										DirOrgPPPs.Add(ppp);
										// With getByPPP set, GetBashFinXml reads the PPP from the
										// organization dictionary, not from child.Data. If that
										// PPP is not exactly three characters, the call returns
										// empty and logs a missing requisite.
										xml = GetBashFinXml(bghandler, settings, new SavedFormOpenInfo
										{
											DataSource = savedForm.DataSource,
											FormLink = savedForm.FormLink,
											BudgetLink = child.Data.BudgetLink ?? 0,
											BudgetCode = child.Data.BudgetCode,
											OrganizationLink = child.Data.OrganizationLink,
											PeriodYear = savedForm.PeriodYear,
											PeriodType = savedForm.PeriodType,
											PeriodNumber = savedForm.PeriodNumber,
											BudgetHierarchyLink = child.Data.BudgetHierarchyLink
										}, true, true, true, ref protocol);
										if (!string.IsNullOrEmpty(xml))
										{
											// The manager response is stored under the parent
											// saved form's budget and organization links, so each
											// distinct PPP adds one row for the parent.
											sql.AppendLine(string.Format("insert into tmp_bf_import_report values({0}, {1}, {2}, {3});",
												xml.ToDBAwareString(),
												savedForm.PeriodYear,
												savedForm.BudgetLink,
												savedForm.OrganizationLink
                                            ));
											// PPP results are reported in orgProtocol separately
											// from the per-organization lines.
											orgProtocol += string.Format("Данные по ведомству {0} получены<br>", child.Data.OrganizationPPP);
										}
										else
										{
											orgProtocol += string.Format("<br>Не удалось получить данные по ведомству: {0}", child.Data.OrganizationPPP);
										}
									}
								}

								sql.AppendLine(string.Format("select dbo.rk_bf_import_report({0}, {1});", savedForm.SavedFormLink, "ImportBashFinOneLevel".ToDBAwareString()));
								ModelUtils.ShowBgState(bghandler, 0, "Импорт данных");
								var ds = LoadDataModel2.ExecuteQuery(bghandler, string.Empty, sql.ToString(), new LoadDataContext2(savedForm.DataSource));
								if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
								{
									protocol = ds.Tables[0].Rows[0][0].ToString();
								}
							}
						}
						protocol = orgProtocol + protocol;
						result = null;
						return true;
					}
				).OnCompleted(
				(s, e) =>
				{
					if (e == CompleteState.Success)
					{
						if (!string.IsNullOrEmpty(protocol))
						{
							((IBaseSvodView)presenter.View).ShowHtmlProtocol(protocol);
						}
						presenter.BeginReload();
					}
				}
				).OnProgress(BaseSvodPresenterUtils.OnProgress)
			);
        }

        /// <summary>
        /// Queries organizations of the settlement budgets under a municipality node. Organizations
        /// are gathered only when the saved form's node has the type named Муниципальные
        /// образования. They come from the child budget nodes named Бюджет сельских поселений and
        /// Бюджет городских поселений, and each gets the same two requests as in
        /// ImportBashFinOneLevel.
        /// </summary>
        [Task("Svod.ImportFromLowBudgets")]
        public static void ImportFromLowBudgets(ISimplePresenter presenter, List<SavedFormOpenInfo> savedForms)
        {
            if (savedForms == null || savedForms.Count == 0) return;
            var protocol = string.Empty;
	        var orgProtocol = string.Empty;
			presenter.BeginBackgroundCommand(
				"Импорт данных",
				BghInViewContextBuilder.FromBackgroundCommand(
					(IBackgroundHandler bghandler, out object result, object[] parameters) =>
					{
						var values = LoadDataModel2.GetCalculatedOptionsValues(
						   bghandler,
						   new List<string> { "BASH_FIN_URL", "BASH_FIN_IMPORT_COUNT", "BASH_FIN_IMPORT_INTERVAL" },
						   new LoadDataContext2(presenter.DataSource)
					   );

						var settings = new BashFinImportSettings
						{
							Url = SvodOptionsModel.GetStringValue(values, "BASH_FIN_URL", "http://bashfin.bashkortostan.ru/ws/BudgetaryDataService.svc"),
							ImportCount = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_COUNT", 10)),
							ImportInterval = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_INTERVAL", 10))
						};
						var attributes = LoadDataModel2.GetDictAttributes(bghandler, new LoadDataContext2(presenter.DataSource));
						var rows = attributes.Select("code='SUPPORT_BASHFIN_IMPORT'");
						if (rows.Length > 0)
						{
							foreach (var savedForm in savedForms)
							{
								// The same context object is passed to BuildBudgetTree and then
								// read for OrganizationsTypes.
								var context = new BudgetTreeBuildContext
								{
									Date = savedForm.Period.EndDate,
									Settings = new BudgetTreeNodeSettings(false, false, false, false, BudgetHierarchyShowMode.Anchestors, false, BudgetHierarchySortType.BySvodOrder)
								};

								var tree = BudgetHierarchyModel.BuildBudgetTree(bghandler, savedForm.DataSource, context);
								// Получаем код организаций для муниц. образований
								var code = Convert.ToInt32(context.OrganizationsTypes.Values.First(dr => string.Equals("Муниципальные образования", dr["name"].ToString(), StringComparison.InvariantCultureIgnoreCase))["LINK_ORGANIZATION_TYPE"]);
								// The as-cast passes over nodes whose data is not a
								// BudgetTreeNodeItem. The match is by budget and organization
								// link.
								var node = tree.Nodes.Find(n =>
								{
									var item = n.Data as BudgetTreeNodeItem;
									return item != null && item.BudgetLink == savedForm.BudgetLink && item.OrganizationLink == savedForm.OrganizationLink;
								});

								var sql = new StringBuilder("create temporary table if not exists tmp_bf_import_report(xml_data xml, year int, link_budget int, link_organization int);");
								string xml;
                                List<string> DirOrgPPPs = new List<string>(20);
                                DirOrgPPPs.Add("");
                                if (node != null)
                                {
	                                var children = new List<INode<INavigationItem>>();

	                                // For any other organization type, children stays empty and
	                                // only the function call is sent.
	                                if (((BudgetTreeNodeItem) node.Data).OrganizationTypeLink == code)
	                                {
		                                // Looks for a non-organization child whose budget name
		                                // matches, ignoring case. The hard casts assume every
		                                // direct child carries a BudgetTreeNodeItem.
		                                var subNode =
			                                node.DirectChildren.Nodes.FirstOrDefault(
				                                n => !((BudgetTreeNodeItem) n.Data).IsOrganizationNode &&
				                                     string.Equals(((BudgetTreeNodeItem) n.Data).BudgetName,
				                                                   "Бюджет сельских поселений",
				                                                   StringComparison.InvariantCultureIgnoreCase));

		                                if (subNode != null)
		                                {
			                                // Only the direct organization children of the
			                                // settlement budget node are taken, not deeper levels.
			                                children.AddRange(subNode.DirectChildren.Nodes.Where(n => ((BudgetTreeNodeItem) n.Data).IsOrganizationNode).ToList());
		                                }
		                                // Rural settlements are added before urban ones, which
		                                // sets the order of requests and protocol lines.
		                                subNode =
			                                node.DirectChildren.Nodes.FirstOrDefault(
				                                n => !((BudgetTreeNodeItem) n.Data).IsOrganizationNode &&
				                                     string.Equals(((BudgetTreeNodeItem) n.Data).BudgetName,
				                                                   "Бюджет городских поселений",
				                                                   StringComparison.InvariantCultureIgnoreCase));

		                                if (subNode != null)
		                                {
			                                children.AddRange(subNode.DirectChildren.Nodes.Where(n => ((BudgetTreeNodeItem) n.Data).IsOrganizationNode).ToList());
		                                }
	                                }

									foreach(var child in children)
									{
										var org = (BudgetTreeNodeItem) child.Data;

										// This first request passes org.ObjectLink as the
										// hierarchy link that GetBashFinXml uses to look up the
										// code.
										xml = GetBashFinXml(bghandler, settings, new SavedFormOpenInfo
										{
											DataSource = savedForm.DataSource,
											FormLink = savedForm.FormLink,
											BudgetLink = org.BudgetLink,
											BudgetCode = org.BudgetCode,
											OrganizationLink = org.OrganizationLink,
											PeriodYear = savedForm.PeriodYear,
											PeriodType = savedForm.PeriodType,
											PeriodNumber = savedForm.PeriodNumber,
											BudgetHierarchyLink = org.ObjectLink
										}, false, true, true, ref protocol);

										if (!string.IsNullOrEmpty(xml))
										{
											sql.AppendLine(string.Format("insert into tmp_bf_import_report values({0}, {1}, {2}, {3});",
												xml.ToDBAwareString(),
												savedForm.PeriodYear,
												org.BudgetLink,
												org.OrganizationLink
                                            ));
											orgProtocol += string.Format("Организация «{0}»: данные получены<br>", org.OrganizationName);
										}
										else
										{
											orgProtocol += string.Format("<br>Не удалось получить данные: {0}", org.OrganizationName);
										}
										
										// The PPP list is shared across both settlement budgets of
										// one saved form, so a PPP seen under rural settlements is
										// not requested again under urban ones.
										var ppp = org.OrganizationPPP;
										if (DirOrgPPPs.IndexOf(ppp) >= 0) continue;
										DirOrgPPPs.Add(ppp);
										// The PPP request passes org.NodeLink, not ObjectLink, as
										// the hierarchy link.
										xml = GetBashFinXml(bghandler, settings, new SavedFormOpenInfo
										{
											DataSource = savedForm.DataSource,
											FormLink = savedForm.FormLink,
											BudgetLink = org.BudgetLink,
											BudgetCode = org.BudgetCode,
											OrganizationLink = org.OrganizationLink,
											PeriodYear = savedForm.PeriodYear,
											PeriodType = savedForm.PeriodType,
											PeriodNumber = savedForm.PeriodNumber,
											BudgetHierarchyLink = org.NodeLink
										}, true, true, true, ref protocol);
										if (!string.IsNullOrEmpty(xml))
										{
											// Stored under the municipality form's links, not the
											// settlement organization's.
											sql.AppendLine(string.Format("insert into tmp_bf_import_report values({0}, {1}, {2}, {3});",
												xml.ToDBAwareString(),
												savedForm.PeriodYear,
												savedForm.BudgetLink,
												savedForm.OrganizationLink
                                            ));
											orgProtocol += string.Format("Данные по ведомству {0} получены<br>", org.OrganizationPPP);
										}
										else
										{
											orgProtocol += string.Format("<br>Не удалось получить данные по ведомству: {0}", org.OrganizationPPP);
										}
									}
                                }
                                sql.AppendLine(string.Format("select dbo.rk_bf_import_report({0}, {1});", savedForm.SavedFormLink, "ImportFromLowBudgets".ToDBAwareString()));
								ModelUtils.ShowBgState(bghandler, 0, "Импорт данных");
								var ds = LoadDataModel2.ExecuteQuery(bghandler, string.Empty, sql.ToString(), new LoadDataContext2(savedForm.DataSource));
								if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
								{
									protocol = ds.Tables[0].Rows[0][0].ToString();
								}
							}
						}
						protocol = orgProtocol + protocol;
						result = null;
						return true;
					}
				).OnCompleted(
				(s, e) =>
				{
					if (e == CompleteState.Success)
					{
						if (!string.IsNullOrEmpty(protocol))
						{
							((IBaseSvodView)presenter.View).ShowHtmlProtocol(protocol);
						}
						presenter.BeginReload();
					}
				}
				).OnProgress(BaseSvodPresenterUtils.OnProgress)
			);
        }

        /// <summary>
        /// Follows the same flow as ImportBashFin, but useInn is false, so GetBashFinRequestId
        /// sends the budget-level request with only the code, year and month. INN and KPP must
        /// still be filled in, because GetBashFinXml checks them before sending.
        /// </summary>
        [Task("Svod.ImportFromMO")]
        public static void ImportFromMO(ISimplePresenter presenter, List<SavedFormOpenInfo> savedForms)
        {
            if (savedForms == null || savedForms.Count == 0) return;
            var protocol = string.Empty;
            presenter.BeginBackgroundCommand(
				"Импорт данных",
				BghInViewContextBuilder.FromBackgroundCommand(
					(IBackgroundHandler bghandler, out object result, object[] parameters) =>
					{
						var values = LoadDataModel2.GetCalculatedOptionsValues(
						   bghandler,
						   new List<string> { "BASH_FIN_URL", "BASH_FIN_IMPORT_COUNT", "BASH_FIN_IMPORT_INTERVAL" },
						   new LoadDataContext2(presenter.DataSource)
					   );

						var settings = new BashFinImportSettings
						{
							Url = SvodOptionsModel.GetStringValue(values, "BASH_FIN_URL", "http://bashfin.bashkortostan.ru/ws/BudgetaryDataService.svc"),
							ImportCount = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_COUNT", 10)),
							ImportInterval = Convert.ToInt32(SvodOptionsModel.GetNumericValue(values, "BASH_FIN_IMPORT_INTERVAL", 10))
						};
						foreach (var savedForm in savedForms)
						{
							var xml = GetBashFinXml(bghandler, settings, savedForm, false, false, true, ref protocol);
							if (!string.IsNullOrEmpty(xml))
							{
								var sql = new StringBuilder("create temporary table if not exists tmp_bf_import_report(xml_data xml, year int, link_budget int, link_organization int);");
								sql.AppendLine(string.Format("insert into tmp_bf_import_report values({0}, {1}, {2}, {3});",
															xml.ToDBAwareString(),
															savedForm.PeriodYear,
															savedForm.BudgetLink,
															savedForm.OrganizationLink
				 ));
								sql.AppendLine(string.Format("select dbo.rk_bf_import_report({0}, {1});", savedForm.SavedFormLink, "ImportFromMO".ToDBAwareString()));
								ModelUtils.ShowBgState(bghandler, 0, "Импорт данных");
								var res = LoadDataModel2.ExecuteQuery(bghandler, string.Empty, sql.ToString(), new LoadDataContext2(savedForm.DataSource));
								if (res != null && res.Tables.Count > 0 && res.Tables[0].Rows.Count > 0)
								{
									protocol = res.Tables[0].Rows[0][0].ToString();
								}
							}
							else
							{
								protocol += "Не удалось получить данные";
							}
						}

						result = null;
						return true;
					}
                ).OnCompleted(
				(object s, CompleteState e) =>
				{
					if (e == CompleteState.Success)
					{
						if (!string.IsNullOrEmpty(protocol))
						{
							((IBaseSvodView)presenter.View).ShowHtmlProtocol(protocol);
						}
						presenter.BeginReload();
					}
				}
				).OnProgress(BaseSvodPresenterUtils.OnProgress)
			);
        }

        /// <summary>
        /// Runs one full exchange for one organization and returns the raw result text, or empty on
        /// any failure. getByPPP asks for a three-character PPP, useInn false sends no INN, and
        /// useManagerRequest allows the manager variant when a PPP is present.
        /// </summary>
        private static string GetBashFinXml(IBackgroundHandler bghandler, BashFinImportSettings settings, SavedFormOpenInfo savedForm, bool getByPPP, bool useInn,
											bool useManagerRequest, ref string protocol)
        {
            // Read on every call, so a tree import reads the attribute dictionary once per leaf.
            var attributes = LoadDataModel2.GetDictAttributes(bghandler, new LoadDataContext2(savedForm.DataSource));
            var rows = attributes.Select("code='SUPPORT_BASHFIN_IMPORT'");
            if (rows.Length > 0)
            {
                var link = Convert.ToInt32(rows[0]["LINK_ATTRIBUTE"]);
                var formAttributes = LoadDataModel2.GetFormAttributes(bghandler, savedForm.FormLink, new LoadDataContext2(savedForm.DataSource));
                // Keeps the form attribute rows linked to the feature attribute. For example, link
                // 42 gives the filter LINK_ATTRIBUTE=42.
                rows = formAttributes.Select(string.Format("{0}={1}", "LINK_ATTRIBUTE", link));
                if (rows.Length > 0)
                {
                    var orgs = LoadDataModel2.GetDictOrganizations(
                        bghandler, 
                        savedForm.OrganizationLink, 
                        null, 
                        new LoadDataContext2(savedForm.DataSource));

                    // When the organization is not found, nothing is added to protocol and the
                    // result is empty.
                    if (orgs != null && orgs.Rows.Count > 0)
                    {
                        // DBNull.ToString gives an empty string, so a null column fails the
                        // requisites check below.
                        var inn = orgs.Rows[0]["inn"].ToString();
                        var kpp = orgs.Rows[0]["kpp"].ToString();
                        var ppp = orgs.Rows[0]["ppp"].ToString();
                        // The PPP survives only when getByPPP is set and it has exactly three
                        // characters. For example, 801 is kept but 80 or 8010 becomes empty, and
                        // without getByPPP it is always empty.
                        if (!getByPPP || ppp.Length != 3) ppp = "";

                        // A null hierarchy link is passed as 0.
                        var bashFinCode = LoadDataModel2.GetBashFinCode(
                            bghandler,
                            savedForm.OrganizationLink,
                            savedForm.BudgetHierarchyLink ?? 0,
                            new LoadDataContext2(savedForm.DataSource));
                        // With getByPPP set, an emptied PPP blocks the request. Without it, only
                        // INN and KPP are required, even when useInn later drops the INN.
                        if (!string.IsNullOrEmpty(inn) && !string.IsNullOrEmpty(kpp) && (!string.IsNullOrEmpty(ppp) || !getByPPP))
                        {
                            ModelUtils.ShowBgState(bghandler, 0, string.Format("[{0}] Отправка запроса на сервис БашФин", orgs.Rows[0]["NAME_SHORT"]));
                            // A null INN makes GetBashFinRequestId choose the budget-level
                            // request. Year and month come from the period's end date.
                            var id = GetBashFinRequestId(settings,
                                useInn ? inn : null,
                                kpp,
                                ppp,
                                bashFinCode,
                                savedForm.Period.EndDate.Year,
                                savedForm.Period.EndDate.Month,
								useManagerRequest,
								ref protocol
								);
	                        // An id of 0 means no id was obtained. Then no polling happens and
	                        // empty is returned.
	                        if (id > 0)
	                        {
								// Statuses are compared in lower case, which
								// GetBashFinRequestStatus ensures.
								var possibleStatuses = new List<string> { "finished", "failed" };
	                            var count = 0;
								string status;
		                        // The wait comes before each status call. The loop stops at a
		                        // terminal status or after ImportCount + 1 calls; with count 10
		                        // and interval 10 that is at most 11 calls and 110 seconds of
		                        // sleep. A failed status call returns empty, which is not
		                        // terminal, so polling goes on.
		                        do
		                        {
			                        Thread.Sleep(1000*settings.ImportInterval);
			                        status = GetBashFinRequestStatus(settings, id, ref protocol);
			                        count++;
			                        ModelUtils.ShowBgState(bghandler, 0, string.Format("[{0}] Статус обработки: {1}", orgs.Rows[0]["NAME_SHORT"], status));
		                        } while (count <= settings.ImportCount && !possibleStatuses.Contains(status));

								// Polling that runs out without a terminal status goes to the
								// empty return and adds no protocol line.
								if (!string.IsNullOrEmpty(status) && possibleStatuses.Contains(status))
								{
									ModelUtils.ShowBgState(bghandler, 0, string.Format("[{0}] Получение результатов с сервиса БашФин", orgs.Rows[0]["NAME_SHORT"]));
									// A failed status also goes to GetBashFinResult, which turns
									// it into a protocol message and an empty return.
									return GetBashFinResult(settings, id, status, ref protocol);
								}
							}
                        }
                        else
                        {
                            // Names the first missing field for the log. With getByPPP set and a
                            // non-empty PPP, the only way to get here is a missing INN or KPP, and
                            // the log text then names that field.
                            var s = !getByPPP || !string.IsNullOrEmpty(ppp) ? string.IsNullOrEmpty(inn) ? "ИНН" : "КПП" : "РРР";
                            protocol += string.Format("Не все необходимые реквизиты организации заполнены: {0}<br>", s);
                        }
                    }
                }
                else
                {
                    // Reached when the feature attribute exists but is not assigned to this form.
                    // If the attribute is missing entirely, the method returns empty without a
                    // message.
                    protocol += string.Format("Для формы {0} не предусмотрен импорт данных...<br>", savedForm.FormCode);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends one of three SOAP request variants and returns the id from the matching result
        /// element, or 0 on failure. A null or empty inn gives the budget-level request. Otherwise
        /// an empty ppp or useManagerRequest false gives the plain INN/KPP request, and only a
        /// non-empty ppp with useManagerRequest gives the manager request.
        /// </summary>
        private static int GetBashFinRequestId(BashFinImportSettings settings, string inn, string kpp, string ppp, string bashFinCode, int year, int month, bool useManagerRequest, ref string protocol)
        {
            var httpWebRequest = WebRequest.Create(settings.Url);
            httpWebRequest.Method = "POST";
            httpWebRequest.Proxy = ServiceHelper.DefineProxy(null);
            // The timeout is in milliseconds, so 3600000 is one hour per request.
            httpWebRequest.Timeout = 3600000;
            httpWebRequest.ContentType = "text/xml";

            string request;
            // The SOAPAction header added after each body must name the same operation, and the
            // result tag read below must match the variant chosen here.
            if (string.IsNullOrEmpty(inn))
            {
                request = string.Format(@"<?xml version=""1.0"" encoding =""UTF-8"" ?>
<SOAP-ENV:Envelope xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:ns1=""http://bashfin.com/ws/budgetary-data"">
    <SOAP-ENV:Body>
        <ns1:SendBudgetRequest>
            <ns1:request xmlns=""http://bashfin.com/ws/budgetary-data"">
                <ns1:BudgetCode>{0}</ns1:BudgetCode>
                <ns1:Year>{1}</ns1:Year>
                <ns1:Month>{2}</ns1:Month>
            </ns1:request>
        </ns1:SendBudgetRequest>
    </SOAP-ENV:Body>
</SOAP-ENV:Envelope>", bashFinCode, year, month);

                httpWebRequest.Headers.Add("SOAPAction:http://bashfin.com/ws/budgetary-data/IBudgetaryDataService/SendBudgetRequest");
            }
            else
            {
                if (ppp == "" || !useManagerRequest)
                {
                    request = string.Format(@"<?xml version=""1.0"" encoding =""UTF-8"" ?>
<SOAP-ENV:Envelope xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:ns1=""http://bashfin.com/ws/budgetary-data"">
    <SOAP-ENV:Body>
        <ns1:SendRequest>
            <ns1:request>
                <ns1:OrganizationInn>{0}</ns1:OrganizationInn>
                <ns1:OrganizationKpp>{1}</ns1:OrganizationKpp>
                <ns1:Year>{2}</ns1:Year>
                <ns1:Month>{3}</ns1:Month>
                <ns1:BudgetCode>{4}</ns1:BudgetCode>
            </ns1:request>
        </ns1:SendRequest>
    </SOAP-ENV:Body>
</SOAP-ENV:Envelope>", inn, kpp, year, month, bashFinCode);

                    httpWebRequest.Headers.Add(
                        "SOAPAction:http://bashfin.com/ws/budgetary-data/IBudgetaryDataService/SendRequest");
                }
                else
                {
                    // The placeholders are out of element order: {4} is the PPP sent as
                    // BudgetManagerCode, and {5} is the budget code.
                    request = string.Format(@"<?xml version=""1.0"" encoding =""UTF-8"" ?>
<SOAP-ENV:Envelope xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:ns1=""http://bashfin.com/ws/budgetary-data"">
    <SOAP-ENV:Body>
        <ns1:SendBudgetManagerRequest>
            <ns1:request>
                <ns1:OrganizationInn>{0}</ns1:OrganizationInn>
                <ns1:OrganizationKpp>{1}</ns1:OrganizationKpp>
                <ns1:BudgetManagerCode>{4}</ns1:BudgetManagerCode>
                <ns1:Year>{2}</ns1:Year>
                <ns1:Month>{3}</ns1:Month>
                <ns1:BudgetCode>{5}</ns1:BudgetCode>
            </ns1:request>
        </ns1:SendBudgetManagerRequest>
    </SOAP-ENV:Body>
</SOAP-ENV:Envelope>", inn, kpp, year, month, ppp, bashFinCode);

                    httpWebRequest.Headers.Add(
                        "SOAPAction:http://bashfin.com/ws/budgetary-data/IBudgetaryDataService/SendBudgetManagerRequest");
                }
            }

            // Requests and responses are logged in full at debug level.
            Loggers.Main.Debug("Запрос: " + request);
            // ContentLength is the UTF-8 byte count, not the character count, and the two differ
            // for Cyrillic text.
            var contentBytes = Encoding.UTF8.GetBytes(request);
            httpWebRequest.ContentLength = contentBytes.Length;

            // Writing the request happens before the try block, so exceptions here reach the
            // caller instead of becoming a 0 result.
            using (var requestStream = httpWebRequest.GetRequestStream(true))
            {
                requestStream.Write(contentBytes, 0, contentBytes.Length);
            }

            try
            {
                using (var response = httpWebRequest.GetResponse(true))
                {
                    using (var responseSteram = response.GetResponseStream(true))
                    {
                        using (var reader = new StreamReader(responseSteram, Encoding.UTF8))
                        {
                            var responseContent = reader.ReadToEnd();

                            var xml = new XmlDocument();
                            // With no resolver, the parser resolves no external entities or DTDs.
                            xml.XmlResolver = null;
                            Loggers.Main.Debug("Ответ: " + responseContent);
                            xml.LoadXml(responseContent);
                            XmlNodeList nodes;
                            // The same three-way choice used for the request picks the result
                            // element name.
                            if (string.IsNullOrEmpty(inn))
                            {
                                nodes = xml.GetElementsByTagName("SendBudgetRequestResult");
                            }
                            else
                            {
                                if (ppp == "" || !useManagerRequest)
                                {
                                    nodes = xml.GetElementsByTagName("SendRequestResult");
                                }
                                else
                                {
                                    nodes = xml.GetElementsByTagName("SendBudgetManagerRequestResult");
                                }
                            }
                            // GetElementsByTagName compares against the qualified name, so the
                            // response must use this unprefixed name. A non-numeric value throws,
                            // and the throw is caught below.
                            if (nodes.Count > 0)
                                return Convert.ToInt32(nodes[0].InnerXml);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only web errors are inspected. Any other exception, such as bad XML or a
                // non-numeric id, is swallowed and yields 0.
                var webEx = e as WebException;
                if (webEx != null)
                {
                    var number = webEx.Response as HttpWebResponse;
                    if (number != null)
                        switch (number.StatusCode)
                        {
                            // Only 500 and 503 add a protocol line. Other HTTP statuses, and
                            // errors without a response, leave protocol unchanged.
                            case HttpStatusCode.InternalServerError:
                                protocol += "Ошибка 500. Внутренняя ошибка сервера Башфин (исходящий запрос не обработан Башфин). Причина неизвестна...<br>";
                                break;
                            case HttpStatusCode.ServiceUnavailable:
                                protocol += "Ошибка 503. Сервер Башфин не доступен...<br>";
                                break;
                        }
                    // Closing the error response releases its connection.
                    if (webEx.Response != null) webEx.Response.Close();
                }
            }
            return 0;
        }

        /// <summary>
        /// Asks for the status of a request id. Returns the GetStatusResult text in lower case, or
        /// empty when the element is missing or the call failed; only a 503 adds a protocol line.
        /// </summary>
        private static string GetBashFinRequestStatus(BashFinImportSettings settings, int id, ref string protocol)
        {
            var request = string.Format(
                @"<?xml version=""1.0"" encoding =""UTF-8"" ?>
<SOAP-ENV:Envelope xmlns:SOAP-ENV = ""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:ns1 = ""http://bashfin.com/ws/budgetary-data"" >
    <SOAP-ENV:Body>
        <ns1:GetStatus>
            <ns1:requestId>{0}</ns1:requestId>
        </ns1:GetStatus>
    </SOAP-ENV:Body>
</SOAP-ENV:Envelope>", id);

            var httpWebRequest = WebRequest.Create(settings.Url);
            httpWebRequest.Method = "POST";
            httpWebRequest.Proxy = ServiceHelper.DefineProxy(null);
            httpWebRequest.Timeout = 3600000;
            httpWebRequest.ContentType = "text/xml";
            httpWebRequest.Headers.Add(
                "SOAPAction:http://bashfin.com/ws/budgetary-data/IBudgetaryDataService/GetStatus");

            Loggers.Main.Debug("Запрос: " + request);
            var contentBytes = Encoding.UTF8.GetBytes(request);
            httpWebRequest.ContentLength = contentBytes.Length;

            using (var requestStream = httpWebRequest.GetRequestStream(true))
            {
                requestStream.Write(contentBytes, 0, contentBytes.Length);
            }

            try
            {
                using (var response = httpWebRequest.GetResponse(true))
                {
                    using (var responseSteram = response.GetResponseStream(true))
                    {
                        using (var reader = new StreamReader(responseSteram, Encoding.UTF8))
                        {
                            var responseContent = reader.ReadToEnd();

                            var xml = new XmlDocument();
                            xml.XmlResolver = null;
                            Loggers.Main.Debug("Ответ: " + responseContent);
                            xml.LoadXml(responseContent);
                            var nodes = xml.GetElementsByTagName("GetStatusResult");
                            if (nodes.Count > 0)
                                return nodes[0].InnerXml.ToLower();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                var webEx = e as WebException;
                if (webEx != null)
                {
                    var number = webEx.Response as HttpWebResponse;
                    if (number != null && number.StatusCode == HttpStatusCode.ServiceUnavailable)
                        protocol += "Ошибка 503. Сервер Башфин не доступен...<br>";
                    if (webEx.Response != null) webEx.Response.Close();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Fetches the result for a request id. For any status other than failed, it returns the
        /// whole response body unparsed, SOAP envelope included, and callers insert that text into
        /// the xml column. For failed, it copies the first Message element into protocol and
        /// returns empty.
        /// </summary>
        private static string GetBashFinResult(BashFinImportSettings settings, int id, string status, ref string protocol)
        {
            var request = string.Format(
                @"<?xml version=""1.0"" encoding =""UTF-8"" ?>
<SOAP-ENV:Envelope xmlns:SOAP-ENV = ""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:ns1 = ""http://bashfin.com/ws/budgetary-data"" >
    <SOAP-ENV:Body>
        <ns1:GetResult>
            <ns1:requestId>{0}</ns1:requestId>
        </ns1:GetResult>
    </SOAP-ENV:Body>
</SOAP-ENV:Envelope>", id);

            var httpWebRequest = WebRequest.Create(settings.Url);
            httpWebRequest.Method = "POST";
            httpWebRequest.Proxy = ServiceHelper.DefineProxy(null);
            httpWebRequest.Timeout = 3600000;
            httpWebRequest.ContentType = "text/xml";
            httpWebRequest.Headers.Add(
                "SOAPAction:http://bashfin.com/ws/budgetary-data/IBudgetaryDataService/GetResult");

            Loggers.Main.Debug("Запрос: " + request);
            var contentBytes = Encoding.UTF8.GetBytes(request);
            httpWebRequest.ContentLength = contentBytes.Length;

            using (var requestStream = httpWebRequest.GetRequestStream(true))
            {
                requestStream.Write(contentBytes, 0, contentBytes.Length);
            }

            try
            {
                using (var response = httpWebRequest.GetResponse(true))
                {
                    using (var responseSteram = response.GetResponseStream(true))
                    {
                        using (var reader = new StreamReader(responseSteram, Encoding.UTF8))
                        {
                            var responseContent = reader.ReadToEnd();
                            Loggers.Main.Debug("Ответ: " + responseContent);
                            if (String.Equals(status, "failed", StringComparison.OrdinalIgnoreCase))
                            {
                                var xml = new XmlDocument();
                                xml.XmlResolver = null;
                                xml.LoadXml(responseContent);
                                // Only the first Message element is reported; if there is none,
                                // the failure leaves no protocol line.
                                var nodes = xml.GetElementsByTagName("Message");
                                if (nodes.Count > 0)
                                {
                                    protocol += String.Format("Cервер Башфин вернул ошибку: «{0}»<br>", nodes[0].InnerXml);
                                }
                                return String.Empty;
                            }

                            return responseContent;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                var webEx = e as WebException;
                if (webEx != null)
                {
                    var number = webEx.Response as HttpWebResponse;
                    if (number != null && number.StatusCode == HttpStatusCode.ServiceUnavailable)
                        protocol += "Ошибка 503. Сервер Башфин не доступен...<br>";
                    if (webEx.Response != null) webEx.Response.Close();
                }
                // Every caught exception returns empty, and only a 503 is logged.
                return string.Empty;
            }
        }

        /// <summary>
        /// Collects, depth-first and in child order, every descendant of node that has no children.
        /// The start node is never included, so a childless node gives an empty list. For example,
        /// A with children B (children C and D) and E gives C, D, E.
        /// </summary>
        private static List<INode<BudgetHierarchyItem>> GetLeafs(INode<BudgetHierarchyItem> node)
        {
            var children = new List<INode<BudgetHierarchyItem>>();
            foreach (var child in node.DirectChildren.Nodes)
            {
                if (!child.HasChild)
                {
                    children.Add(child);
                }
                else
                {
                    children.AddRange(GetLeafs(child));
                }
            }
            return children;
        }

        /// <summary>
        /// Holds the option values each task reads. Url is the service endpoint, ImportCount bounds
        /// status polling at ImportCount + 1 calls, and ImportInterval is the pause in seconds
        /// before each poll.
        /// </summary>
        internal class BashFinImportSettings
        {
            public string Url { get; set; }
            public int ImportCount { get; set; }
            public int ImportInterval { get; set; }
        }
    }
}
