/*
 * Pulls the links of rows with status "Отправка" for one application type from the shared
 * SmevSync.UnprocessedComesData table, passes them to SendComesRequest, and then removes the
 * matching rows so later passes do not pick them up again. SendComesRequest sends
 * "EXTRACT_EGRP_SUB" through a document presenter and MsuEGRPTasks. Every other type goes through
 * the edit presenter registered for it, cast to AdapterPresenter. Errors while sending are caught
 * and logged inside SendComesRequest, so the rows are removed even when a send fails.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Operations.Guide;
using Allabex.Core.Identifiers;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Meta.DomainModels.Guide;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.Views.Objects;
using Allabex.SMU.DomainControllers;
using Allabex.SMU.DomainControllers.Models.Edit.Common;
using Allabex.SMU.DomainControllers.Models.Edit.Common.List;
using Allabex.SMU.DomainControllers.Models.Edit.Documents;
using Allabex.SMU.DomainControllers.Models.Guide;
using Allabex.SMU.DomainControllers.Models.List;
using Allabex.SMU.DomainControllers.Models.List.Smev;
using Allabex.SMU.DomainControllers.Presenters;
using Allabex.SMU.DomainControllers.Presenters.Edit.Smev.Adapter;
using Allabex.SMU.DomainControllers.Presenters.Guides;
using Allabex.SMU.DomainControllers.Presenters.List.Smev.Adapter;
using Allabex.SMU.DomainControllers.Smev;
using Allabex.SMU.DomainControllers.Tasks.Macros;
using Allabex.SMU.DomainObjects.Results;
using Allabex.SMU.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;


namespace Allabex.Smev.Sync.Service.V2
{
	/// <summary>
	/// Worker that sends new queued applications of one type per pass, taking the type from the
	/// first queued row whose status is the sending value.
	/// </summary>
	public class SendRequest : SmevThreadBase
	{
		public SendRequest(int processInterval)
			: base("Отправка заявок в СМЭВ 2", processInterval)
		{
		}

		protected override void InternalProcess()
		{
			// The pass ends until the shared data set holds at least one table; only Tables[0] is
			// ever read.
			if (SmevSync.UnprocessedComesData == null || SmevSync.UnprocessedComesData.Tables.Count == 0)
			{
				return;
			}

			var type = SmevSync.UnprocessedComesData.Tables[0]
				.AsEnumerable()
				.Where(r => r["status"].ToString() == "Отправка")
				.GroupBy(r => new { type = r["type"], })
				.Select(g => g.First())
				.FirstOrDefault();

			if (type == null)
			{
				return;
			}

			var typeName = type["type"].ToString();
			// A DataTable.Select filter needs quotes doubled inside a string literal, so type O'K
			// becomes 'O''K'. Rows of that type in any other status are dropped by the Where, and
			// each link value is converted to int.
			var links = SmevSync.UnprocessedComesData.Tables[0]
				.Select($"type = '{typeName.Replace("'", "''")}'")
				.Where(dataRow => dataRow["status"].ToString() == "Отправка")
				.Select(dataRow => dataRow["link"].To<int>())
				.ToList();
			if (links.Count == 0)
			{
				return;
			}
			SendComesRequest(typeName, links);

			// This is evaluated lazily: each link is looked up again just before its row is
			// removed. The lookup takes the first row with that link, whatever its type or status.
			var exeptLinks = links.Select(r => SmevSync.UnprocessedComesData.Tables[0].Select($"link = {r}").FirstOrDefault()).Where(row => row != null);
			foreach (var l in exeptLinks)
			{
				SmevSync.UnprocessedComesData.Tables[0].Rows.Remove(l);
			}
		}

		public void SendComesRequest(string comeType, List<int> links)
		{
			try
			{
				SmevSync.Log($"Подача заявлений (ID: {String.Join(",", links.Select(link => link.ToString()).ToArray())})\"{comeType}\"");
				if (comeType == "EXTRACT_EGRP_SUB")
				{
					using (IPresenter presenter = PresenterProvider.ResolvePresenter(typeof(DocumentPresenter)))
					{
						// Only the first link builds the identifier, while the whole list goes to
						// the task. Nothing is sent when the settings check returns a non-empty
						// result.
						var documentEditIdentifier = new DocumentEditIdentifier("MSU_EXTRACT_SUBJECT", links.FirstOrDefault().ToString());
						IOutcomeInfo outcomeInfo = ((DocumentPresenter)presenter).Model.GetOutcomeInfo(documentEditIdentifier);
						outcomeInfo.Context = Allabex.Smev.Sync.SmevSync.ViewContext;
						var checkResult = MsuEGRPTasks.CheckExtractSubjectNastr(null);
						if (checkResult.IsNullOrEmpty())
						{
							SMU.DomainControllers.Tasks.Macros.MsuEGRPTasks.GetRosreestrInformFilesListEGRP(presenter, outcomeInfo, null, links);
						}
					}
					
					return;
				}

				// Any other type uses the presenter registered for editing that entity. It must be
				// an AdapterPresenter, or the cast throws into the outer catch.
				Type adapterType = PresenterManager.GetPresenter(
					OutcomeType.Edit,
					new EntityIdentifier(comeType));

				IPresenter adapterPresenter = PresenterProvider.ResolvePresenter(adapterType, null, comeType);
				try
				{
					var documentEditIdentifier = new DocumentEditIdentifier(comeType, links.FirstOrDefault().ToString());
					IOutcomeInfo outcomeInfo = ((AdapterPresenter)adapterPresenter).Model.GetOutcomeInfo(
						documentEditIdentifier);

					outcomeInfo.Context = SmevSync.ViewContext;
					((AdapterPresenter)adapterPresenter).SendRequests(outcomeInfo as DocumentOutcomeInfo, links);
				}
				finally
				{
					// The presenter is released even when SendRequests throws, before the outer
					// catch logs the error.
					adapterPresenter?.Dispose();
				}
			}
			catch (Exception ex)
			{
				SmevSync.Log($"Ошибка подачи заявлений \"{comeType}\": {ex.Message} {ex.StackTrace}");
			}
			finally
			{
				// This message is written after any error message, on success, on failure and on
				// the early EXTRACT_EGRP_SUB return alike.
				SmevSync.Log($"Завершение подачи заявлений \"{comeType}\"");
			}
		}
	}
}
