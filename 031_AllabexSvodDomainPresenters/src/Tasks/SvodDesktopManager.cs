/*
 * Opens documents that bookmarks point to. Execute reads a parameter array in which element 0 must
 * be a BookmarkItemType, element 1 is a string key that chooses what to open, and element 2
 * carries the integer link. Each case passes the stored DataSource and that link to a static
 * presenter or task method. The lookup, context-menu and show members return null or do nothing.
 * SvodDesktopManager2 keeps all of this behaviour and changes only the source id and source type
 * it reports.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.DomainControllers.UI.Bookmarks;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.Data;
using Allabex.Svod.Views.ViewStates.Selection;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainModels.Tasks;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Overrides only SourceID and SourceType, so bookmarks from this source are reported as
    /// DATASOURCE items with id "DocList", while Execute behaves the same as in the base class.
    /// </summary>
    public class SvodDesktopManager2 : SvodDesktopManager
    {
        public override string SourceID
        {
            get
            {
                return "DocList";
            }
        }

        public override BookmarkItemType SourceType
        {
            get
            {
                return BookmarkItemType.DATASOURCE;
            }
        }

        public SvodDesktopManager2(DataSource dataSource)
            : base(dataSource)
        { }
    }

    public class SvodDesktopManager : IBookmarkSource
    {
        /// <summary>
        /// Passed to every presenter that Execute opens. Only the one-argument constructor sets it,
        /// so an instance built with the parameterless constructor passes null.
        /// </summary>
        private DataSource m_dataSource;

        public SvodDesktopManager() { }

        public SvodDesktopManager(DataSource dataSource)
        { m_dataSource = dataSource; }

        public event EventHandler<Allabex.Core.Views.Bookmark.BookmarksEventArgs> BookmarksSourceChanged;

        public virtual string SourceID
        {
            get
            {
                return "SvodDocList";
            }
        }

        public virtual BookmarkItemType SourceType
        {
            get
            {
                return BookmarkItemType.SELECTION;
            }
        }

        public bool IsBuilt { get; private set; }

        /// <summary>
        /// Nothing happens unless param[0] is a BookmarkItemType; when it is, param needs at least
        /// three elements. The key in param[1] is compared through ToString, and unknown keys are
        /// ignored.
        /// </summary>
        public void Execute(object[] param)
        {
            if (param[0] is BookmarkItemType)
            {
                switch (param[1].ToString())
                {
                    case "SVOD_LIST_SELECTION":
                        {
                            /////// Получаем код выборки из закладки
                            int linkId = Convert.ToInt32(param[2]);

                            // Convert.ToInt32 throws on a non-numeric link such as "abc", unlike
                            // the TryParse cases below; a null link converts to 0.
                            SelectionEditPresenter.OpenSelection(m_dataSource, linkId, null,
                                                                 new DesktopSelectionViewState(), false);
                        }
                        break;

                    case "REPORT_FORM":
                        {
                            int accessFormNumLink;
                            // TryParse skips the case silently on bad input: "12" opens template
                            // 12, while "x" opens nothing.
                            if (int.TryParse(param[2].ToString(), out accessFormNumLink))
                                ReportPresenter2.TryOpenReportTemplate(m_dataSource, accessFormNumLink, null, null, null);
                        }
                        break;

                    case "REPORT_SAVED_FORM":
                        {
                            int savedFormLink;
                            // Only the link and the data source are set; FormCode is passed as an
                            // empty string, and the two trailing arguments are null.
                            if (int.TryParse(param[2].ToString(), out savedFormLink))
                                SavedFormTasks.OpenSavedForm(
                                  new Svod.Utils.Structures.Report.SavedForm.SavedFormOpenInfo() { 
                                      SavedFormLink = savedFormLink,
                                      DataSource = m_dataSource,
                                      FormCode = ""},
                                  null, null);
                        }
                        break;

                    case "REPORT_GENERATOR":
                        {
                            int linkId;
                            // Throws in the same way as the selection case when the link is not
                            // numeric.
                            linkId = Convert.ToInt32(param[2]);

                            ReportStructPresenter.OpenReportStruct(m_dataSource, linkId, null);
                        }
                        break;

                    case "UNIDICT_ITEM":
                        {
                            int linkId;
                            linkId = Convert.ToInt32(param[2]);

                            UniDictTreePresenter.OpenDictionary(m_dataSource, linkId);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns null, so this source cannot resolve a node id to a navigation item.
        /// </summary>
        public INode<INavigationItem> GetItem(string nodeId)
        {
            return null;
        }

        public INode<INavigationItem> GetItemByLink(string link)
        {
            return null;
        }

        public void ShowInSource(string nodeId)
        {

        }

        public List<ILeaf> GetContextMenu(string nodeId)
        {
            return null;
        }

        public void ClickedContextMenu(object sender, string nodeId, ILeaf leaf)
        {

        }

        /// <summary>
        /// Copying the delegate to a local avoids a null call if the last handler unsubscribes
        /// between the check and the call. Handlers receive a null sender and null event args.
        /// </summary>
        public void OnBookmarksSourceChanged()
        {
            var handler = BookmarksSourceChanged;
            if (handler != null)
                handler(null, null);
        }
    }
}
