/*
 * Task entry points that export and import BPMN models and dictionaries from a document list. Each
 * export and import task passes a BPMNExport value, which picks the format, to a shared Export or
 * Import helper. That helper checks the list's selection or gets a file name from
 * GetExportFileName or GetImportFileName. It then resolves a BPMNPresenter for the outcome's data
 * source, hands the work to it, and disposes it at the end of a using block. The dictionary export
 * builds its own one-row argument from the checked links instead of going through Export.
 */
using System.Collections.Generic;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers.Abstract.Presenters;

namespace Allabex.Meta.MonoViews.Tasks
{
	static public class BPMNTasks
	{
		[Task("Meta.BPMN.ExportXPDL")]
		public static void BPMNExportToXPDL(DocumentListOutcomeInfo outcomeInfo)
		{
			Export(outcomeInfo, BPMNExport.ExportXPDL);
		}

		[Task("Meta.BPMN.ExportXML")]
		public static void BPMNExportToXML(DocumentListOutcomeInfo outcomeInfo)
		{
			Export(outcomeInfo, BPMNExport.ExportXML);
		}

		[Task("Meta.BPMN.ExportRouter")]
		public static void BPMNExportRouter(DocumentListOutcomeInfo outcomeInfo)
		{
			Export(outcomeInfo, BPMNExport.ExportRouter);
		}

		[Task("Meta.BPMN.ExportDict")]
		public static void BPMNExportDict(DocumentListOutcomeInfo outcomeInfo)
		{
			var codes = string.Empty;
			foreach (var item in outcomeInfo.CheckedLinks)
			{
				// Each link is added with a leading comma, so checked links 5 and 7 give ",5,7".
				codes = codes + "," + item.Link;
			}

			// Substring(1) on an empty string would throw, so an empty selection stays an empty
			// string and only a filled one loses its first comma ("5,7").
			if (codes.Length > 0)
			{
				codes = codes.Substring(1);
			}

			var name = GetExportFileName(outcomeInfo, BPMNExport.ExportDict, outcomeInfo.DocumentSchema.Title);
			// An empty name stops the export before any presenter is resolved.
			if (string.IsNullOrEmpty(name))
			{
				return;
			}

			// This row has the same shape Export passes to ExportModel: element 0 holds the link
			// codes, element 1 the file name.
			var list = new List<string[]> { new[] { codes, name } };

			using (var presenter = PresenterProvider.ResolvePresenter<BPMNPresenter>(outcomeInfo.DataSource))
			{
				presenter.ExportModel(outcomeInfo, BPMNExport.ExportDict, list);
			}
		}

		[Task("Meta.BPMN.ImportXPDL")]
		public static void BPMNImportFromXDPL(DocumentListOutcomeInfo outcomeInfo)
		{
			Import(outcomeInfo, BPMNExport.ImportXPDL);
		}

		[Task("Meta.BPMN.ImportXML")]
		public static void BPMNImportFromXML(DocumentListOutcomeInfo outcomeInfo)
		{
			Import(outcomeInfo, BPMNExport.ImportXML);
		}

		[Task("Meta.BPMN.ImportRouter")]
		public static void BPMNImportRouter(DocumentListOutcomeInfo outcomeInfo)
		{
			Import(outcomeInfo, BPMNExport.ImportRouter);
		}

		[Task("Meta.BPMN.ImportDict")]
		public static void BPMNImportDict(DocumentListOutcomeInfo outcomeInfo)
		{
			Import(outcomeInfo, BPMNExport.ImportDict);
		}

		private static void Export(DocumentListOutcomeInfo outcomeInfo, BPMNExport exportType)
		{
			// Without an active link that has a non-empty value there is nothing to export, so the
			// task ends quietly.
			if (outcomeInfo.ActiveLink == null || string.IsNullOrEmpty(outcomeInfo.ActiveLink.Link))
			{
				return;
			}
				
			// Only the active link is passed to GetCheckedLinks; a null or empty result ends the
			// export.
			var codes = DocumentLink.GetCheckedLinks(new List<DocumentLink> { outcomeInfo.ActiveLink }, "Передача модели", false);
			if (codes == null || codes.Count == 0)
			{
				return;
			}

			// Each entry holds the link and router_name columns of a checked row, in that order,
			// so [0] is the link and [1] the name.
			var lines = ((IDocumentListView)outcomeInfo.View).GetCheckedValues(new[] { "link", "router_name" }, true);
			if (lines == null || lines.Count == 0)
			{
				return;
			}

			string title;
			switch (outcomeInfo.ObjectCode)
			{
				case "DOCUMENT_ROUTER_MODEL":
					title = "Выгрузить модель";
					break;
				case "DOCUMENT_ROUTER_TEMPLATE":
					title = "Выгрузить шаблон";
					break;
				case "DOCUMENTS_ROUTER":
					title = "Выгрузить маршрут";
					break;
				default:
					title = "Выгрузить";
					break;
			}

			// Only a single-row export swaps the row's name for the chosen file name; with several
			// rows each row keeps its router_name.
			if (lines.Count == 1)
			{
				var name = GetExportFileName(outcomeInfo, exportType, lines[0][1]);
				if (string.IsNullOrEmpty(name))
				{
					return;
				}

				lines[0][1] = name;
			}

			// The using block disposes the presenter after ExportModel returns, also when it
			// throws.
			using (var presenter = PresenterProvider.ResolvePresenter<BPMNPresenter>(outcomeInfo.DataSource))
			{
				presenter.ExportModel(outcomeInfo, exportType, lines);
			}
		}

		private static void Import(DocumentListOutcomeInfo outcomeInfo, BPMNExport exportType)
		{
			// A null or empty result cancels the import before a presenter is resolved.
			var fileName = GetImportFileName(outcomeInfo, exportType);
			if (fileName == null || fileName.Length == 0)
			{
				return;
			}

			using (var presenter = PresenterProvider.ResolvePresenter<BPMNPresenter>(outcomeInfo.DataSource))
			{
				presenter.ImportModel(outcomeInfo, exportType, fileName);
			}
		}

		/// <summary>
		/// Chooses a dialog title from the list's ObjectCode and a file filter from the export
		/// type; ExportRouter and ExportDict share the SQL filter, and any type outside the four
		/// export values returns null at once.
		/// </summary>
		public static string GetExportFileName(DocumentListOutcomeInfo outcomeInfo, BPMNExport exportType, string name)
		{
			string title;
			switch (outcomeInfo.ObjectCode)
			{
				case "DOCUMENT_ROUTER_MODEL":
					title = "Выгрузить модель";
					break;
				case "DOCUMENT_ROUTER_TEMPLATE":
					title = "Выгрузить шаблон";
					break;
				case "DOCUMENTS_ROUTER":
					title = "Выгрузить маршрут";
					break;
				// An empty ObjectCode gets its own title rather than the default one.
				case "":
					title = "Выгрузить справочник";
					break;
				default:
					title = "Выгрузить";
					break;
			}

			string filter;
			switch (exportType)
			{
				case BPMNExport.ExportXPDL:
					filter = "XPDL (*.xdpl)|*.xpdl";
					break;
				case BPMNExport.ExportXML:
					filter = "XML (*.xml)|*.xml";
					break;
				case BPMNExport.ExportRouter:
				case BPMNExport.ExportDict:
					filter = "SQL (*.sql)|*.sql";
					break;
				default:
					return null;
			}

			return null;
		}

		/// <summary>
		/// Works like GetExportFileName for imports: ImportDict and ImportRouter share the SQL
		/// filter, and any non-import type returns null at once.
		/// </summary>
		public static string[] GetImportFileName(DocumentListOutcomeInfo outcomeInfo, BPMNExport exportType)
		{
			string title;
			switch (outcomeInfo.ObjectCode)
			{
				case "DOCUMENT_ROUTER_MODEL":
					title = "Загрузить модель";
					break;
				case "DOCUMENT_ROUTER_TEMPLATE":
					title = "Загрузить шаблон";
					break;
				case "DOCUMENTS_ROUTER":
					title = "Загрузить маршрут";
					break;
				default:
					title = "Загрузить";
					break;
			}

			string filter;
			switch (exportType)
			{
				case BPMNExport.ImportXPDL:
					filter = "XPDL (*.xdpl)|*.xpdl";
					break;
				case BPMNExport.ImportXML:
					filter = "XML (*.xml)|*.xml";
					break;
				case BPMNExport.ImportDict:
				case BPMNExport.ImportRouter:
					filter = "SQL (*.sql)|*.sql";
					break;
				default:
					return null;
			}

			return null;
		}
	}
}
