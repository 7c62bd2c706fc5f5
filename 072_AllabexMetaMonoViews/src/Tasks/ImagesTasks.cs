/*
 * Task entry points for an images list and for notes on signed-report documents. Create, Scan and
 * EditNote share one opening: each returns when the presenter or outcome is null and, when no
 * hierarchy path is given, uses the clicked node as a one-element path. Create and Scan then ask
 * the presenter for the documents under that path and stop if none come back. EditNote fetches the
 * document-level tree items and passes the first item's note to the presenter for all of them.
 * ReportSignEditNote works on a document list's checked rows through a PrimaryServicePresenter.
 */
using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Meta.DomainObjects.Items;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.Tasks
{
	public static class ImagesTasks
	{
		/// <summary>
		/// Создать объект в станции выполнения заданий
		/// </summary>
		/// <param name="presenter">Презентер для списка документов</param>
		/// <param name="outcomeInfo">Outcome на список документов в станции выполнения заданий</param>
		/// <param name="node">Код ссылки, на которую нажал пользователь</param>
		/// <param name="nodes">Ссылки по иерархии</param>
		[Task("Meta.Images.New")]
		public static void Create(ImagesListPresenter presenter, ImagesListOutcomeInfo outcomeInfo, string node, List<string> nodes)
		{
			if (presenter == null || outcomeInfo == null)
			{
				return;
			}

			// A null path is replaced by a new list, so the caller's own list is changed only when
			// it was passed in empty and receives the node.
			if (nodes == null)
			{
				nodes = new List<string>();
			}

			if (nodes.Count == 0)
			{
				nodes.Add(node);
			}

			var loid = presenter.GetDocuments(outcomeInfo, nodes, node, true);
			if (loid == null || loid.Count == 0)
			{
				return;
			} 
		}

		[Task("Meta.Images.Scan")]
		public static void Scan(ImagesListPresenter presenter, ImagesListOutcomeInfo outcomeInfo, string node, List<string> nodes)
		{
			if (presenter == null || outcomeInfo == null)
			{
				return;
			}

			if (nodes == null)
			{
				nodes = new List<string>();
			}

			if (nodes.Count == 0)
			{
				nodes.Add(node);
			}

			var loid = presenter.GetDocuments(outcomeInfo, nodes, node, true);
			if (loid == null || loid.Count == 0)
			{
				return;
			}
		}

		[Task("Meta.Images.EditNote")]
		public static void EditNote(ImagesListPresenter presenter, ImagesListOutcomeInfo outcomeInfo, string node, List<string> nodes)
		{
			if (presenter == null || outcomeInfo == null)
			{
				return;
			}

			if (nodes == null)
			{
				nodes = new List<string>();
			}

			if (nodes.Count == 0)
			{
				nodes.Add(node);
			}

			// Only Document-level items are requested; an empty result ends the task before the
			// note editor is opened.
			var items = presenter.GetNodes(outcomeInfo, nodes, ImagesTreeItem.DocLevels.Document, false, true);
			if (items.Count == 0)
			{
				return;
			}

			// Data is cast to ImagesTreeItem, and the first item's note becomes the starting value
			// for every selected item.
			var note = ((ImagesTreeItem)items[0].Data).Note;
			presenter.EditNote(outcomeInfo, items, note);
		}

		/// <summary>
		/// Добавление/изменение подписанного документа
		/// </summary>
		/// <param name="outcomeInfo">исходящая информация</param>
		[Task("Meta.ReportSign.EditNote")]
		public static void ReportSignEditNote(DocumentListOutcomeInfo outcomeInfo)
		{
			var docs = outcomeInfo.GetCheckedDocuments();
			// An empty selection shows a warning box and stops before any presenter is resolved.
			if (docs == null || docs.Count == 0)
			{
				ChooseBox.Show(ResourceProvider.LoadString("Document_ChooseDocuments"), ResourceProvider.LoadString("CommonStrings_Attention"), ChooseIcons.Exclamation);
				return;
			}

			var exportInfo = ((IDocumentListView)outcomeInfo.View).GetCheckedValues(new[] { "link", "note" }, true);
			// Each row holds the link, then the note, so [0][1] is the first checked row's note.
			var firstNote = exportInfo[0][1];

			using (var presenter = PresenterProvider.ResolvePresenter<PrimaryServicePresenter>(outcomeInfo.DataSource))
			{
				// Every row gets the first row's note, so all checked documents are sent to
				// EditNote with the same note.
				foreach (var line in exportInfo)
				{
					line[1] = firstNote;
				}

				presenter.EditNote(outcomeInfo, exportInfo);
			}
		}
	}
}
