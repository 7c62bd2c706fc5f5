/*
 * Reads back status and results for queued applications. InternalProcess collects the links of
 * rows with status "В обработке" for one type from the shared SmevSync.UnprocessedComesData table,
 * passes them to GetComesStatusOrResult, then removes the matching rows. The sending worker reads
 * the same table but picks rows with status "Отправка", so the two workers split the queue by
 * status. "EXTRACT_EGRP_SUB" is polled through a document list presenter and MsuEGRPTasks; every
 * other type goes through the list presenter registered for it, cast to AdapterListPresenter.
 * Errors are caught and logged inside GetComesStatusOrResult, so the rows are removed even when
 * polling fails.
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
	/// Worker that reads back status and results for queued applications still being processed.
	/// Each pass handles the application type of the first queued row still being processed.
	/// </summary>
	public class GetStatusOrResult : SmevThreadBase
	{
		public GetStatusOrResult(int processInterval)
			: base("Чтение результата из СМЭВ 2", processInterval)
		{
		}

		protected override void InternalProcess()
		{
			// Only Tables[0] of the shared data set is used; a missing data set or one with no
			// tables ends the pass.
			if (SmevSync.UnprocessedComesData == null || SmevSync.UnprocessedComesData.Tables.Count == 0)
			{
				return;
			}

			// Grouping then taking the first row of the first group yields the type of the first
			// in-processing row, so one type is served per pass.
			var type = SmevSync.UnprocessedComesData.Tables[0]
				.AsEnumerable()
				.Where(r => r["status"].ToString() == "В обработке")
				.GroupBy(r => new { type = r["type"], })
				.Select(g => g.First())
				.FirstOrDefault();

			if (type == null)
			{
				return;
			}

			var typeName = type["type"].ToString();
			// Quotes in the type are doubled for the DataTable.Select filter syntax, so O'K
			// becomes 'O''K'. The Where keeps only rows of that type still in processing, and the
			// links are converted to int.
			var links = SmevSync.UnprocessedComesData.Tables[0]
				.Select($"type = '{typeName.Replace("'", "''")}'")
				.Where(dataRow => dataRow["status"].ToString() == "В обработке")
				.Select(dataRow => dataRow["link"].To<int>())
				.ToList();
			if (links.Count == 0)
			{
				return;
			}
			GetComesStatusOrResult(typeName, links);

			// Each link is looked up again lazily just before removal, taking the first row with
			// that link regardless of its status. Rows leave the queue whatever the polling
			// returned.
			var exeptLinks = links.Select(r => SmevSync.UnprocessedComesData.Tables[0].Select($"link = {r}").FirstOrDefault()).Where(row => row != null);
			foreach (var l in exeptLinks)
			{
				SmevSync.UnprocessedComesData.Tables[0].Rows.Remove(l);
			}
		}

		public void GetComesStatusOrResult(string comeType, List<int> links)
		{
			try
			{
				SmevSync.Log($"Чтение результата заявлений (ID: {String.Join(",", links.Select(link => link.ToString()).ToArray())})\"{comeType}\"");
				if (comeType == "EXTRACT_EGRP_SUB")
				{
					using (IPresenter presenter = PresenterProvider.ResolvePresenter(typeof(DocumentListPresenter)))
					{
						// The list identifier is tied to this presenter's own type and model ID.
						// The status request runs only when the settings check returns an empty
						// result.
						var documentListIdentifier = new DocumentListIdentifier("MSU_EXTRACT_SUBJECT");
						documentListIdentifier.PresenterType = presenter.GetType().AssemblyQualifiedName;
						documentListIdentifier.EntityID = presenter.Model.ID.ToString();

						IOutcomeInfo outcomeInfo = ((DocumentListPresenter)presenter).Model.GetOutcomeInfo(documentListIdentifier);
						outcomeInfo.Context = Allabex.Smev.Sync.SmevSync.ViewContext;
						var checkResult = MsuEGRPTasks.CheckExtractSubjectNastr(null);
						if (checkResult.IsNullOrEmpty())
						{
							SMU.DomainControllers.Tasks.Macros.MsuEGRPTasks.GetRosreestrRequestStatus(presenter, outcomeInfo, null, links);
						}
					}

					return;
				}

				// Other types use the presenter registered for listing that entity. A presenter
				// that is not an AdapterListPresenter makes the cast throw into the outer catch.
				Type adapterType = PresenterManager.GetPresenter(
					OutcomeType.List,
					new EntityIdentifier(comeType));

				using (IPresenter presenter = PresenterProvider.ResolvePresenter(adapterType, null, comeType))
				{
					// The identifier starts with an empty code; the type is then set as EntityID
					// as well as ObjectCode.
					var documentListIdentifier = new DocumentListIdentifier(
						string.Empty);

					documentListIdentifier.PresenterType = presenter.GetType().AssemblyQualifiedName;
					documentListIdentifier.EntityID = comeType;
					documentListIdentifier.ObjectCode = comeType; // it needs for AdapterListPresenter

					IOutcomeInfo outcomeInfo = ((AdapterListPresenter)presenter).Model.GetOutcomeInfo(
						documentListIdentifier);

					// The outcome info is built from the type alone, with no single link, while
					// GetStatusOrResult receives the whole list.
					outcomeInfo.Context = SmevSync.ViewContext;
					((AdapterListPresenter)presenter).GetStatusOrResult(outcomeInfo as DocumentListOutcomeInfo, links);
				}
			}
			catch (Exception ex)
			{
				SmevSync.Log($"Ошибка чтения результата заявлений \"{comeType}\": {ex.Message} {ex.StackTrace}");
			}
			finally
			{
				// This message is logged last on success, after an error, and after the early
				// EXTRACT_EGRP_SUB return.
				SmevSync.Log($"Завершение чтения результата заявлений \"{comeType}\"");
			}
		}
	}
}
