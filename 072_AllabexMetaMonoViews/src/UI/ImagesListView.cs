/*
 * Shows a tree of supporting documents beside a preview pane, and reports the progress of a
 * file-saving run started elsewhere. A single click on a tree node restarts a 500 ms timer, and
 * its tick raises ImageShow for the node that is active at that moment. A double click raises
 * ImageOpen. The handler then calls OpenImage, which picks the image viewer, the PDF viewer or the
 * HTML pane. IsEnabledTool decides which toolbar tools are enabled, judging the active node and
 * the checked nodes, and it is reapplied through ToolbarUtils.UseAccessMask whenever those change.
 * StartSaving, SaveProgress, ShowError and StopSaving drive the progress labels and buttons, and
 * the Skip, Retry and Cancel buttons hand the error state kept by ShowError back through events.
 * The vertical or horizontal split is kept in the user profile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ProgressBar;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.Tree;
using System.IO;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.DomainControllers.Models;
using Allabex.Core.MonoViews.Routines;
using Allabex.Meta.MonoViews.Events;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.IO;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Container.Commands;
using Allabex.Core.MonoControls;
using Allabex.Core.Personalization;
using Allabex.Core.ReportGenerator.Structures;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.ResourceProvider;
using Allabex.Meta.DomainControllers.Models.Reports;
using Allabex.Core.DomainModels;
using Allabex.Core.ReportGenerator;
using Allabex.Meta.DomainObjects.Items;
using Allabex.Core.Tasks.Parameters;
using Allabex.Core.Utils.WindowsAPI;
using Allabex.Meta.DomainObjects.OutcomeParameters;
using Allabex.Meta.DomainObjects.ReportParameters;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Chips.Pdf.Mono;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// Представление дерева просматриваемых документов
    /// </summary>
    public class ImagesListView : DocumentTreeView, IImagesListView
    {
        /// <summary>
        /// Profile key for the panel layout: "1" means the split is horizontal, as
        /// InitializeComponent builds it; "2" means ChangeView has switched it to vertical.
        /// </summary>
        private const string VIEW_STATE_KEY = "IMAGES_VIEW";
        /// <summary>
        /// Delays ImageShow after a single click. It is created in OnLoad, restarted on every
        /// click, and switched off in its own tick, so each burst of clicks produces at most one
        /// ImageShow.
        /// </summary>
        private MonoTimer m_activationTimer;
        /// <summary>
        /// Created on the first PDF preview and added to monoPanel1. OpenImage hides and cleans it
        /// whenever another kind of file is shown, and it is disposed in OnFormClosed.
        /// </summary>
        private PDFViewerCtrl m_pdfViewerCtrl;
        /// <summary>
        /// Created on the first picture preview and added to monoPanel1. OpenImage hides and cleans
        /// it whenever a PDF or any other file type is shown.
        /// </summary>
        private KSImageViewer m_imgViewerCtrl;
        /// <summary>
        /// True while the split is horizontal. ChangeView applies the opposite orientation and then
        /// flips this flag, and SaveProfile stores it as "1" or "2".
        /// </summary>
        private bool m_viewState1 = true;
        private bool m_isQuickReview;
        /// <summary>
        /// Error state from the last ShowError call. Skip, Retry and Cancel pass it on and clear
        /// it. If it is still set when the form closes, Canceled is raised with it.
        /// </summary>
        private DocumentSyncState m_syncState;
        private MonoPanel monoPanel1;
        private MonoSplitContainer monoSplitContainer1;
        private ToolbarsManager ultraToolbarsManager1;
        private ToolbarsDockArea _ImagesListView_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _ImagesListView_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _ImagesListView_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _ImagesListView_Toolbars_Dock_Area_Top;
        private MonoToolTipManager ultraToolTipManager1;
        private MonoLabel ultraLabelStop;
        private MonoLabel ultraLabelError;
        private HtmlBrowser htmlBrowserImage;
        private MonoButton btnCancel;
        private MonoButton btnSkip;
        private MonoButton btnRetry;
        private MonoLabel ultraLabelSpeed;
        private MonoLabel ultraLabelCurrent;
        private MonoLabel ultraLabelFile;
        private MonoProgressBar ultraProgressBar1;
        private MonoLabel ultraLabelAll;
        private MonoTree _mainTree;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ImagesListView()
        {
            // Builds the tree, the labels, the toolbars and the split container with the preview
            // panel before the scaling and font calls that follow are applied to the form.
            InitializeComponent();
            FormUtils.ScaleForm(this);
            FormUtils.SetPlatformSpecificFont(this);
            Icon = ResourceProvider.LoadIconFromImage("scan");
            Name = "ImagesTree";
        }

        /// <summary>
        /// Режим работы - только быстрый просмотр
        /// </summary>
        private bool IsQuickReview
        {
            get
            {
                // Whenever the toolbar has the ALLOW_QUICK_REVIEW tool as a StateButtonTool, this
                // returns false and the stored flag is ignored. The stored flag only counts when
                // that tool is missing or is of another type.
                return SwitchReviewModeButton as StateButtonTool != null
                           ? false
                           : m_isQuickReview;
            }
            set
            {
                // The value is stored even when a state button exists; in that case the getter
                // still reports false.
                m_isQuickReview = value;

                var tool = SwitchReviewModeButton as StateButtonTool;
                if (tool != null)
                {
                }
            }
        }

        /// <summary>
        /// Кнопка "SwirchReviewMode"
        /// </summary>
        private ToolBase SwitchReviewModeButton
        {
            get
            {
                // Looks up the button coded ALLOW_QUICK_REVIEW in the toolbar outcome. The double
                // cast means OutcomeInfo must be an ImagesListOutcomeInfo, or an
                // InvalidCastException is thrown.
                var button = BaseToolbarModel.GetButtonByCode(((DocumentOutcomeInfo)(ImagesListOutcomeInfo)OutcomeInfo).ToolbarOutcome,
                                                              "ALLOW_QUICK_REVIEW");
                if (button != null)
                {
                    // The tool key comes from the first toolbar and the button code. The Exists
                    // check covers a button that is described in the outcome but has no tool built
                    // in the manager.
                    var key = MonoToolbarsBuilder.GetKey(ToolbarsManager.Toolbars[0], button.Data.Code);
                    if (ToolbarsManager.Tools.Exists(key))
                    {
                        var tool = ToolbarUtils.GetToolBase(ToolbarsManager.Toolbars[0], key);

                        return tool;
                    }
                }

                // Null when the outcome has no such button or the toolbar holds no tool with its
                // key.
                return null;
            }
        }

        /// <summary>
        /// Дерево с документами
        /// </summary>
        public override MonoTree MainTree
        {
            // Exposes the designer-created tree, toolbar manager and tooltip manager through the
            // overridden members of DocumentTreeView.
            get { return _mainTree; }
        }

        /// <summary>
        /// Панели инструментов и кнопки
        /// </summary>
        public override ToolbarsManager ToolbarsManager
        {
            get { return ultraToolbarsManager1; }
        }

        /// <summary>
        /// Подсказки в дереве
        /// </summary>
        public override MonoToolTipManager ToolTipManager
        {
            get { return ultraToolTipManager1; }
        }

        /// <summary>
        /// Событие "Пропустить"
        /// </summary>
        public event ViewEventHandler<IImagesListView, ImagesEventArgs> Skipped;

        /// <summary>
        /// Событие "Повторить"
        /// </summary>
        public event ViewEventHandler<IImagesListView, ImagesEventArgs> Retried;

        /// <summary>
        /// Событие "Отменить"
        /// </summary>
        public event ViewEventHandler<IImagesListView, ImagesEventArgs> Canceled;

        /// <summary>
        /// Событие "Показать документ"
        /// </summary>
        public event ViewEventHandler<IImagesListView, NavigatorNodeItemEventArgs> ImageShow;
        /// <summary>
        /// Событие "Просмотреть"
        /// </summary>
        public event ViewEventHandler<IImagesListView, NavigatorNodeItemEventArgs> ImageOpen;

        /// <summary>
        /// Определяет доступность инструмента дерева
        /// </summary>
        /// <param name="node">Запись дерева описttывающая инструмент</param>
        /// <returns>Признак доступности</returns>
        public override bool IsEnabledTool(INode<INavigationItem> node)
        {
            // A missing tool node counts as disabled, so the access mask can pass anything it
            // finds.
            if (node == null)
            {
                return false;
            }

            // The base class can veto a tool first; the checks below only ever narrow what it
            // allows.
            if (!base.IsEnabledTool(node))
            {
                return false;
            }

            // The gate code is upper-cased, so codes written in any letter case match the cases
            // below.
            string toolCode = ((ToolbarNode)node.Data).GateCode.ToUpper();
            // The tree node's Tag holds the navigation node. When no node is active, every tool,
            // including REFRESH, is disabled by the check below.
            INode<INavigationItem> activeNodeItem = MainTree.ActiveNode == null ? null : (INode<INavigationItem>)(MainTree.ActiveNode.Tag);
            ImagesTreeItem item = activeNodeItem == null ? null : (ImagesTreeItem)activeNodeItem.Data;

            if (item == null)
            {
                return false;
            }

            // Most cases share one rule: when nothing is checked, only the active item is judged;
            // once anything is checked, the active item is ignored and the tool is enabled if at
            // least one checked node qualifies. For example, with two checked nodes of which one
            // is a writable ДокументНаСервере, DELETE is enabled.
            switch (toolCode)
            {
                // Commands that act on the tree as a whole only need some node to be active.
                case "REFRESH":
                case "GALKA":
                case "MRK_ALL":
                case "MRK_TOP":
                case "MRK_REST":
                case "MRK_BETWEEN":
                case "UNMARK":
                case "CHANGE_VIEW":
                    {
                        return true;
                    }
                // Meant for items whose Link is negative, as judged by Utils.IsNegative.
                // SetNodeAttr draws such nodes in IndianRed unless a later colour rule overrides
                // it.
                case "BUTTON_TRANSFER_DOCS":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            Utils.IsNegative(item.Link))
                        {
                            return true;
                        }

                        return list.Any(n => Utils.IsNegative(n.Data.Link));
                    }
                // Unlike SCAN_EX, this ignores checked nodes and judges only the active item,
                // allowing server documents and documents from a previous scan.
                case "SCAN":
                    {
                        return item.DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере ||
                               item.DocLevel == ImagesTreeItem.DocLevels.ДокументПредыдущегоСканирования;
                    }
                // The same document levels as SCAN, but under the checked-node rule, so it applies
                // to a batch.
                case "SCAN_EX":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            (item.DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере ||
                             item.DocLevel == ImagesTreeItem.DocLevels.ДокументПредыдущегоСканирования))
                        {
                            return true;
                        }

                        return list.Any(n => ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере ||
                                             ((ImagesTreeItem)n.Data).DocLevel ==
                                             ImagesTreeItem.DocLevels.ДокументПредыдущегоСканирования);
                    }

                // Allowed for ДокументПоОД and ЭлектронныйДокумент items; PRINT uses the same
                // condition.
                case "SCAN_AND_PRINT":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            (item.DocLevel == ImagesTreeItem.DocLevels.ДокументПоОД ||
                             item.DocLevel == ImagesTreeItem.DocLevels.ЭлектронныйДокумент))
                        {
                            return true;
                        }

                        return list.Any(n => ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументПоОД ||
                                             ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ЭлектронныйДокумент);
                    }
                // Only writable server documents can be deleted; a read-only one never enables
                // this tool, even if it is checked.
                case "DELETE":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            item.DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                            !item.ReadOnly)
                        {
                            return true;
                        }

                        return
                            list.Any(
                                n =>
                                ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                                !((ImagesTreeItem)n.Data).ReadOnly);
                    }
                // Signing and signature information need a server document with a non-negative
                // link. Read-only items are allowed here, unlike in EDS_DELETE.
                case "SIGN":
                case "SIGNATURE_INFO_PROTOCOL":
                case "EDS_SET":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            item.DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                            !(Utils.IsNegative(item.Link)))
                        {
                            return true;
                        }

                        return
                             list.Any(
                                 n => ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                                 !Utils.IsNegative(n.Data.Link));
                    }
                // Like the signing tools, but the item must also be writable, because a signature
                // is removed.
                case "EDS_DELETE":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            item.DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                            !(Utils.IsNegative(item.Link)) &&
                            !item.ReadOnly)
                        {
                            return true;
                        }

                        return
                             list.Any(
                                 n =>
                                 ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                                 !Utils.IsNegative(n.Data.Link) &&
                                 !((ImagesTreeItem)n.Data).ReadOnly);
                    }

                // Enabled only for ДокументПоОД items, either the active one or any checked one.
                case "RELATION":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            item.DocLevel == ImagesTreeItem.DocLevels.ДокументПоОД)
                        {
                            return true;
                        }

                        return list.Any(n => ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументПоОД);

                    }

                case "PRINT":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            (item.DocLevel == ImagesTreeItem.DocLevels.ДокументПоОД ||
                             item.DocLevel == ImagesTreeItem.DocLevels.ЭлектронныйДокумент))
                        {
                            return true;
                        }

                        return
                            list.Any(n => ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументПоОД
                            || ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ЭлектронныйДокумент);
                    }
                // Creating or scanning a new item needs a writable ДокументПоОД or server
                // document.
                case "NEW":
                case "SCAN_PP":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            (item.DocLevel == ImagesTreeItem.DocLevels.ДокументПоОД ||
                             item.DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере) &&
                            !item.ReadOnly)
                        {
                            return true;
                        }

                        return
                            list.Any(n => (((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументПоОД
                            || ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере)
                            && !((ImagesTreeItem)n.Data).ReadOnly);
                    }

                // Same condition as DELETE: a writable server document among the checked nodes, or
                // the active one when nothing is checked.
                case "EDIT":
                    {
                        List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                            .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();
                        if (list.Count == 0 &&
                            item.DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                            !item.ReadOnly)
                        {
                            return true;
                        }

                        return
                            list.Any(
                                n => ((ImagesTreeItem)n.Data).DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                                !((ImagesTreeItem)n.Data).ReadOnly);
                    }

                // Judges only the active node. It must be a writable server document with a
                // non-negative link, and its previous sibling must be a server document with a
                // non-negative link; the sibling's ReadOnly flag is not checked. HasPrevious is
                // tested first, so Previous is never read when there is no sibling.
                case "MOVE_UP":
                    {
                        if (item.DocLevel != ImagesTreeItem.DocLevels.ДокументНаСервере ||
                            Utils.IsNegative(item.Link) ||
                            item.ReadOnly || !activeNodeItem.HasPrevious)
                        {
                            return false;
                        }

                        ImagesTreeItem itemPrevious = (ImagesTreeItem)activeNodeItem.Previous.Data;

                        return itemPrevious.DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                               !Utils.IsNegative(itemPrevious.Link);
                    }

                // Mirrors MOVE_UP with the next sibling; HasNext guards the read of Next.
                case "MOVE_DOWN":
                    {
                        if (item.DocLevel != ImagesTreeItem.DocLevels.ДокументНаСервере ||
                            Utils.IsNegative(item.Link) ||
                            item.ReadOnly || !activeNodeItem.HasNext)
                        {
                            return false;
                        }

                        ImagesTreeItem itemNext = (ImagesTreeItem)activeNodeItem.Next.Data;

                        return itemNext.DocLevel == ImagesTreeItem.DocLevels.ДокументНаСервере &&
                               !Utils.IsNegative(itemNext.Link);
                    }

                // Codes not listed here are always disabled, whatever the base class allowed.
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Событие "форма загружена"
        /// </summary>
        /// <param name="e">аргументы события</param>
        protected override void OnLoad(EventArgs e)
        {
            // Starts from the horizontal split built in InitializeComponent; LoadProfile toggles
            // the layout from this value.
            m_viewState1 = true;

            if (((ImagesListIdentifier)(OutcomeInfo.OutcomeIdentifier)).Preview)
            {
            }
            else
            {
            }

            // Replaces the designer's sample texts on the progress labels with empty or neutral
            // ones.
            ultraLabelAll.Text = @"Всего: ";
            ultraLabelCurrent.Text = @"Сохранено: ";
            ultraLabelError.Text = string.Empty;
            ultraLabelStop.Text = string.Empty;
            // The stop message is moved onto the error label's row, so both messages appear in the
            // same place.
            ultraLabelStop.Top = ultraLabelError.Top;
            ultraLabelFile.Text = string.Empty;
            ultraLabelSpeed.Text = string.Empty;

            ultraProgressBar1.Text = string.Empty;

            // The progress area stays idle until StartSaving: no bar, no Skip or Retry, and Cancel
            // disabled.
            ultraProgressBar1.Visible = false;
            btnSkip.Visible = false;
            btnRetry.Visible = false;
            btnCancel.Enabled = false;


            MainTreeProfileKey = "SUMS_TREE";
            // Activation and check changes re-evaluate the toolbar, a click restarts the preview
            // timer, and a double click opens the document.
            MainTree.NodeActivated += OnMainTreeAfterActivate;
            MainTree.AfterCheck += OnMainTreeAfterCheck;
            MainTree.NodeClick += OnMainTreeMouseClick;

            MainTree.NodeDoubleClick += OnMainTreeMouseDoubleClick;

            TreeUtils.Configure(MainTree);

            // The tree is filled and then fully expanded, so every branch is visible at once.
            BuildUltraTree(true);
            ControlUtils.SetFocus(MainTree);
            MainTree.ExpandAll();

            // Saves the icon to the images folder under the application data path so the HTML help
            // page can reference it by file path. A failure is only logged and the load goes on.
            string path = string.Empty;
            try
            {
                var bitmap = ResourceProvider.LoadImage("analyse32");
                path = Path.Combine(ApplicationContext.Current.ApplicationDataPath, "images");
                PathHelper.CreateDirectory(path);
                path = Path.Combine(path, "analyse32.png");
                bitmap.Save(path);
            }
            catch (Exception exError)
            {
                ErrorHelper.LogError("Сохранение иконки", exError);
            }

            string path1 = string.Empty;
            try
            {
                // This block does not create the folder itself and relies on the block above
                // having created it.
                var bitmap = ResourceProvider.LoadImage("view32");

                path1 = Path.Combine(ApplicationContext.Current.ApplicationDataPath, "images");
                path1 = Path.Combine(path1, "view32.png");
                bitmap.Save(path1);
            }
            catch (Exception exError)
            {
                ErrorHelper.LogError("Сохранение иконки", exError);
            }

            // The timer only exists from here on; click handlers check it for null, so clicks that
            // arrive earlier do nothing.
            m_activationTimer = new MonoTimer();
            m_activationTimer.Interval = 500;
            m_activationTimer.Tick += OnActivationTimerTick;

            // The base load runs last, after the handlers and the timer are ready.
            base.OnLoad(e);
        }

        /// <summary>
        /// Загрузить профиль
        /// </summary>
        /// <remarks>
        /// Немного своя логика физического считывания данных из профиля
        /// - другие типы
        /// - слегка отличается процесс проверки на наличие данных по ключу
        /// </remarks>
        protected override void LoadProfile()
        {
            // Layout state is read through a separate Profile<string> instance, not the base
            // class's profile storage.
            var m_profile = new Profile<string>();

            string s = null;
            try
            {
                // A value that cannot be read is removed from the profile, and s stays null.
                s = m_profile.Get(VIEW_STATE_KEY);
            }
            catch (Exception)
            {
                m_profile.Remove(VIEW_STATE_KEY);
            }

            // Any value other than "1", a missing one included, calls ChangeView once. With the
            // flag still true, this sets a vertical split and the flag becomes false. For example,
            // a stored "2" restores the vertical layout, and SaveProfile later writes "2" again.
            if (s != "1")
            {
                ChangeView();
            }


            // The base profile is loaded after the layout has been restored.
            base.LoadProfile();
        }

        /// <summary>
        /// Сохранить профиль
        /// </summary>
        protected override void SaveProfile()
        {
            base.SaveProfile();

            // The layout is written after the base profile, as "1" for horizontal and "2" for
            // vertical.
            var profile = new Profile<string>();

            // Добавляем свои данные
            profile.Add(VIEW_STATE_KEY, m_viewState1 ? "1" : "2");
        }

        /// <summary>
        /// Событие "форма закрывается"
        /// </summary>
        /// <param name="e">аргументы события</param>
        protected override void OnFormClosing(MonoFormClosingEventArgs e)
        {
            // When the close goes ahead while an error is still waiting for Skip, Retry or Cancel,
            // Canceled is raised with that state, just as the Cancel button would raise it. Unlike
            // the button, this does not clear the field.
            if (!e.Cancel)
            {
                if (m_syncState != null)
                {
                    if (Canceled != null)
                    {
                        Canceled(this, new ImagesEventArgs(m_syncState));
                    }
                }
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Событие "форма закрыта"
        /// </summary>
        /// <param name="e">аргументы события</param>
        protected override void OnFormClosed(MonoFormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // The timer is stopped and its tick detached, so no ImageShow arrives after the form
            // has closed.
            if (m_activationTimer != null)
            {
                if (m_activationTimer.Enabled)
                {
                    m_activationTimer.Enabled = false;
                }

                m_activationTimer.Tick -= OnActivationTimerTick;
            }

            MainTree.AfterCheck -= OnMainTreeAfterCheck;
            MainTree.MouseClick -= OnMainTreeMouseClick;

            // The PDF viewer is disposed and the field cleared; the image viewer is not touched
            // here.
            if (m_pdfViewerCtrl != null)
            {
                m_pdfViewerCtrl.Dispose();
                m_pdfViewerCtrl = null;
            }
        }

        /// <summary>
        /// Событие двойного клика в дереве
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы события</param>
        private void OnMainTreeMouseDoubleClick(object sender, NodeEventArgs e)
        {
            // Ignored while the toolbar is disabled. StartSaving disables it and StopSaving
            // enables it again, so nothing opens during a saving run.
            if (!ToolbarsManager.Enabled)
            {
                return;
            }

            if (ImageOpen != null)
            {
                // The clicked node is expanded, and ImageOpen gets the node together with its
                // NodeId as the link.
                e.TreeNode.Expanded = true;

                INode<INavigationItem> item = (INode<INavigationItem>)(e.TreeNode.Tag);
                ImageOpen(this, new NavigatorNodeItemEventArgs() { NavigationNodeItem = item, NodeLink = item.Data.NodeId });
            }
        }

        /// <summary>
        /// Событие "щелкнули мышкой в дереве"
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы события</param>
        private void OnMainTreeMouseClick(object sender, MonoMouseEventArgs e)
        {
            // Returns early only for a multi-click with a button other than the left one. Every
            // other click goes on to restart the timer.
            if ((false == (e.Button == MouseButtons.Left)) &&
                (e.Clicks > 1))
            {
                return;
            }

            MonoTreeNode activenode = MainTree.ActiveNode;

            if (activenode != null)
            {
                if (m_activationTimer != null)
                {
                    // Switching the timer off and on restarts its 500 ms count. Rapid clicks
                    // therefore yield one tick, which previews whichever node is active when the
                    // tick fires.
                    if (m_activationTimer.Enabled)
                    {
                        m_activationTimer.Enabled = false;
                    }

                    m_activationTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Событие "форма отображается на экране"
        /// </summary>
        /// <param name="e">аргументы события</param>
        protected override void OnShown(EventArgs e)
        {
            // Runs IsEnabledTool over the toolbar tools once the form is visible, so tools start
            // in the right enabled state.
            ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
            FormUtils.SetPlatformSpecificFont(this);

            if (IsQuickReview)
            {
            }

            // Fills the HTML pane with usage instructions until a document is previewed.
            ShowDesc();

            base.OnShown(e);
        }

        /// <summary>
        /// Показать описание работы с представлением
        /// </summary>
        private void ShowDesc()
        {
            // Saves the icons again so the img paths in the page point to existing files. On
            // failure, a path may be empty or point to a missing file, and the text still renders.
            string path = string.Empty;
            try
            {
                var bitmap = ResourceProvider.LoadImage("analyse32");
                path = Path.Combine(ApplicationContext.Current.ApplicationDataPath, "images");
                PathHelper.CreateDirectory(path);
                path = Path.Combine(path, "analyse32.png");
                bitmap.Save(path);
            }
            catch (Exception exError)
            {
                ErrorHelper.LogError("Сохранение иконки", exError);
            }

            string path1 = string.Empty;
            try
            {
                var bitmap = ResourceProvider.LoadImage("view32");
                path1 = Path.Combine(ApplicationContext.Current.ApplicationDataPath, "images");
                path1 = Path.Combine(path1, "view32.png");
                bitmap.Save(path1);
            }
            catch (Exception exError)
            {
                ErrorHelper.LogError("Сохранение иконки", exError);
            }

            // In quick-review mode, desc is null, which string.Format renders as empty text, so
            // the hint about holding Ctrl is left out of the sentence.
            string desc = IsQuickReview ? null : ", зажав клавишу <b>Ctrl</b>,";

            // {0} and {1} are the icon file paths and {2} is the optional Ctrl hint. The doubled
            // quotes in this verbatim string produce literal quotes around the button name.
            htmlBrowserImage.HtmlText = string.Format(@"<html><body><H4> <span style='font-family:verdana; font-size: x-small; color:gray'>Просмотр оправдательных документов</span></H4>
<table cellpadding='5'>
<tr>
<td><img src='{0}'></img></td>
<td>
<font style='font-family:verdana; font-size: x-small; color:gray'>Для просмотра документов и ОД используйте{2} <b>один</b> щелчок левой кнопкой мыши по выбранному узлу в дереве документов;<br>для открытия документов на редактирование или для открытия ОД внешней программой - <b>двойной</b> щелчок левой кнопкой мыши.</font>
</td>
</tr></table>
<H4 style='font-family:verdana; font-size: x-small; color:CadetBlue'>Изменение представления</H4>
<table cellpadding='5'>
<tr>
<td><img src='{1}'></img></td>
<td>
<font style='font-family:verdana; font-size: x-small; color:CadetBlue'>Для изменения расположения панелей просмотра документов - с вертикального на горизонтальное и обратно - нажмите кнопку ""Изменить представление (поменять панели местами)"" в панели инструментов.</font>
</td>
</tr></table></body></html>
", path, path1, desc);
        }

        /// <summary>
        /// Подготовить представление с учетом состояния
        /// </summary>
        /// <param name="viewState">состояние</param>
        public override void Draw(IViewState viewState)
        {
            // The caption comes from the outcome title, with a fixed default when the title is
            // null or empty.
            string title = ((DocumentEditOutcome)OutcomeInfo.Outcome).Title;
            if (string.IsNullOrEmpty(title))
            {
                title = "Оправдательные документы";
            }

            SetCaption(title);

            base.Draw(viewState);
        }

        /// <summary>
        /// Обновить представление
        /// </summary>
        /// <param name="viewState">состояние</param>
        public override void RefreshView(IViewState viewState)
        {
            // The current layout and profile are saved before the tree is rebuilt and expanded
            // again.
            SaveProfile();
            BuildUltraTree(true);

            MainTree.ExpandAll();
            base.RefreshView(viewState);
        }

        protected override MonoTreeNode CreateUltraTreeNode(INode<INavigationItem> item)
        {
            // The node key comes from Utils.GetULink31, not from the item's id; the Tag holds the
            // navigation node for the handlers.
            var node = new MonoTreeNode(Utils.GetULink31().ToString(), item.Data.Name) { Tag = item };
            // An image name that starts with "." is treated as a file extension, such as ".pdf",
            // and looked up in ImagesListModel.IconsInfo for a file path. An entry that is not a
            // string gives null.
            if ((item.Data.Image != null) &&
                (item.Data.Image.StartsWith(".")))
            {
                var fullName = ImagesListModel.IconsInfo[item.Data.Image] as string;

                Icon icon = null;
                if (!string.IsNullOrEmpty(fullName))
                {
                    try
                    {
                        // The icon of the file at that path is extracted; a failure is only
                        // logged, and the fallback image is used.
                        icon = RegisteredFileType.ExtractIconFromFile(fullName, false);
                    }
                    catch (Exception ex)
                    {
                        ErrorHelper.LogError("Получение информации об иконке", ex);
                    }
                }

                // Falls back to the "scan_pp" resource when no icon was obtained. Otherwise the
                // icon is converted with ToBitmap, which makes a separate bitmap, so the icon can
                // be disposed right away.
                node.Override.NodeAppearance.Image = icon == null
                                                         ? (Image)ResourceProvider.LoadImage("scan_pp")
                                                         : icon.ToBitmap();
                if (icon != null)
                {
                    icon.Dispose();
                }
            }

            // The text and colour rules are shared with UpdateNode through SetNodeAttr.
            SetNodeAttr(node, item);

            return node;
        }

        /// <summary>
        /// Задать атрибуты узла
        /// </summary>
        /// <param name="node">узел</param>
        /// <param name="item">элемент навигации</param>
        public static void SetNodeAttr(MonoTreeNode node, INode<INavigationItem> item)
        {
            node.Text = item.Data.Name;
            // The colour rules apply in order, and a later one wins: ReadOnly (CadetBlue) beats
            // the electronic or previous-scan level (Gray), which beats a negative link
            // (IndianRed). For example, a read-only electronic document with a negative link is
            // drawn CadetBlue.
            node.Override.NodeAppearance.ForeColor = Utils.IsNegative(item.Data.Link)
                                                         ? Color.IndianRed
                                                         : Color.Empty;

            if (((ImagesTreeItem)(item.Data)).DocLevel == ImagesTreeItem.DocLevels.ЭлектронныйДокумент ||
                ((ImagesTreeItem)(item.Data)).DocLevel == ImagesTreeItem.DocLevels.ДокументПредыдущегоСканирования)
            {
                node.Override.NodeAppearance.ForeColor = Color.Gray;
            }

            if (((ImagesTreeItem)(item.Data)).ReadOnly)
            {
                node.Override.NodeAppearance.ForeColor = Color.CadetBlue;
            }

            if (!string.IsNullOrEmpty(((ImagesTreeItem)(item.Data)).Sig.Trim()))
            {
            }
        }

        /// <summary>
        /// Событие "после выбора элемента дерева"
        /// </summary>
        /// <param name="sender">агент</param>
        /// <param name="e">аргументы события</param>
        private void OnMainTreeAfterActivate(object sender, NodeEventArgs e)
        {
            // The newly active node is also selected. The toolbar is then re-evaluated, because
            // most tool rules judge the active item.
            MainTree.ActiveNode.Selected = true;
            ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
        }


        /// <summary>
        /// Событие "после изменения состояния выбранности элемента дерева"
        /// </summary>
        /// <param name="sender">агент</param>
        /// <param name="e">аргументы события</param>
        private void OnMainTreeAfterCheck(object sender, NodeEventArgs e)
        {
            // Checking or unchecking switches tool rules between the active item and the checked
            // set, so the mask is reapplied.
            ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
        }

        /// <summary>
        /// Событие вхождения мыши в элемент дерева
        /// </summary>
        /// <param name="sender">агент</param>
        /// <param name="e">аргументы события</param>
        private void OnMainTreeMouseEnterElement(object sender, NodeEventArgs e)
        {
        }

        /// <summary>
        /// Обновить ветку по имени ключа
        /// </summary>
        /// <param name="node">имя ключа ветки</param>
        /// <param name="updateEntireBranch">обновить ветку полностью</param>
        /// <param name="activeNodeItem"></param>
        public override void UpdateBranch(string node, bool updateEntireBranch, INode<INavigationItem> activeNodeItem)
        {
            // A refreshed branch can change which items are active or checked, so the toolbar is
            // re-evaluated afterwards.
            base.UpdateBranch(node, updateEntireBranch, activeNodeItem);
            ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
        }

        #region Implementation of IImagesListView

        /// <summary>
        /// Начать сохранение в файлы
        /// </summary>
        /// <param name="items">сохраняемые элементы</param>
        public void StartSaving(List<INode<INavigationItem>> items)
        {
            ultraProgressBar1.Visible = false;
            // Disabling the toolbar also blocks tree previews, because the click, double-click and
            // timer handlers check ToolbarsManager.Enabled.
            ToolbarsManager.Enabled = false;

            // Totals the sizes of distinct files. Names are compared in lower case, so a file
            // shared by several documents is counted once. For example, 4 documents over 3
            // distinct files give items.Count 4 and a file count of 3.
            long allSize = 0;

            var allFilesNames = new List<string>();

            foreach (INode<INavigationItem> item in items)
            {
                string lowerCase = ((ImagesTreeItem)(item.Data)).FileName.ToLower();

                if (allFilesNames.Contains(lowerCase))
                {
                    continue;
                }

                allFilesNames.Add(lowerCase);

                try
                {
                    long allSize1 = allSize;

                    // The length is also stored on the item. If the file cannot be read, the
                    // exception is swallowed, the item's Size is left as it was, and the total is
                    // unchanged.
                    long length = new FileInfo(((ImagesTreeItem)(item.Data)).FileName).Length;

                    ((ImagesTreeItem)(item.Data)).Size = length;

                    allSize = allSize1 + length;
                }
                catch
                {
                }
            }

            // The document count uses every item, duplicates included, while the file count and
            // the total size use distinct files only.
            ultraLabelAll.Text = string.Format(@"Всего: {0} ({1},   {2})",
                                               Utils.GetNumber("документ", items.Count), Utils.GetNumber("файл", allFilesNames.Count),
                                               IOHelper.ToHumanString(allSize));
            ultraLabelCurrent.Text = @"Сохранено: ---";
            ultraLabelError.Text = string.Empty;
            ultraLabelStop.Text = string.Empty;
            ultraLabelFile.Text = @"Подготовка к сохранению...";
            ultraLabelSpeed.Text = @"- МБ/сек";

            ultraProgressBar1.Text = string.Empty;

            // Only Cancel is available at the start; Skip and Retry appear when ShowError reports
            // a problem.
            btnSkip.Visible = false;
            btnRetry.Visible = false;
            btnCancel.Enabled = true;
        }

        /// <summary>
        /// Остановить сохранение в файлы файлов
        /// </summary>
        /// <param name="success">требуется мягкая остановка процесса</param>
        public void StopSaving(bool success)
        {
            // Ends the run: the toolbar is enabled again, and the stop label reports success or
            // interruption depending on the argument.
            ToolbarsManager.Enabled = true;
            ultraLabelError.Text = string.Empty;
            ultraLabelFile.Text = string.Empty;
            ultraLabelStop.Text = success ? @"Сохранение завершено" : @"Сохранение остановлено";
            btnSkip.Visible = false;
            btnRetry.Visible = false;
            btnCancel.Enabled = false;
            ultraProgressBar1.Visible = false;

            // With the toolbar enabled again, the per-tool rules decide which tools are actually
            // available.
            ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
        }

        /// <summary>
        /// Увеличить состояние
        /// </summary>
        /// <param name="progressPercentage">текущее состояние</param>
        /// <param name="userState">дополнительное состояние</param>
        public void SaveProgress(int progressPercentage, ImagesProgressInfo userState)
        {
            // A new progress report means the run has moved past any earlier error, so the error
            // text and the Skip and Retry buttons are cleared.
            ultraLabelError.Text = string.Empty;

            btnSkip.Visible = false;
            btnRetry.Visible = false;
            btnCancel.Enabled = true;
        }

        /// <summary>
        /// Обновить узел
        /// </summary>
        /// <param name="nodeItem">узел</param>
        public void UpdateNode(INode<INavigationItem> nodeItem)
        {
            // The tree node is found by NodeId; if it is not in the tree, the call does nothing.
            // Otherwise its text and colour are recomputed from the updated item.
            MonoTreeNode node = MainTree.GetNode(nodeItem.Data.NodeId);
            if (node == null)
            {
                return;
            }

            SetNodeAttr(node, nodeItem);
        }

        /// <summary>
        /// Показать ошибку
        /// </summary>
        /// <param name="state">состояние протокола</param>
        public void ShowError(DocumentSyncState state)
        {
            // The state is kept for the Skip, Retry and Cancel buttons and for closing.
            m_syncState = state;

            btnSkip.Visible = true;
            btnRetry.Visible = true;

            ultraLabelError.Text = state.Message;


            // An exception takes priority and is shown and logged. Otherwise an HTML protocol is
            // shown modally. When neither is present, only the error label shows the message.
            if (state.Exception != null)
            {
                ErrorHelper.ShowAndLogError(state.Message, state.Exception);
            }
            else if (state.HtmlResult != null)
            {
                ShowModalProtocol(state.Message, state.HtmlResult, false);
            }
        }

        #endregion


        #region Implementation of IImagesListView

        /// <summary>
        /// Открыть оправдательный документ во встроенном просмотрщике
        /// </summary>
        /// <param name="fileName">имя файла</param>
        /// <param name="name">тематическое имя</param>
        public void OpenImage(string fileName, string name)
        {
            // With no file, the HTML pane shows the outcome's ReportError, or "Нет данных." when
            // there is none.
            if (string.IsNullOrEmpty(fileName))
            {
                string reportError = ((ImagesListOutcomeInfo)OutcomeInfo).ReportError;
                htmlBrowserImage.HtmlText = string.Format("<font style='font-family:verdana; font-size: x-small; color=firebrick'>{0}</font>",
                                                          string.IsNullOrEmpty(reportError) ? "Нет данных." : reportError);
            }
            else
            {
                // The extension is compared in lower case, so "Scan.JPG" gives ".jpg" and goes to
                // the image viewer.
                string ext = Path.GetExtension(fileName);

                ext = ext == null ? null : ext.ToLower();

                if (ext == ".jpg" ||
                    ext == ".bmp" ||
                    ext == ".gif" ||
                    ext == ".jpeg" ||
                    ext == ".png")
                {
                    if (m_imgViewerCtrl == null)
                    {
                        m_imgViewerCtrl = CreateImgViewerCtrl();
                    }

                    // Only one preview control is visible at a time. The PDF viewer is hidden and
                    // cleaned when a picture is shown.
                    htmlBrowserImage.Visible = false;
                    if (m_pdfViewerCtrl != null)
                    {
                        m_pdfViewerCtrl.Visible = false;
                        m_pdfViewerCtrl.Clean();
                    }

                    m_imgViewerCtrl.Visible = true;

                    // Only the last path segment of name is passed to the viewer as the display
                    // name.
                    m_imgViewerCtrl.LoadImage(fileName, Path.GetFileName(name));
                }
                else if (ext == ".pdf")
                {
                    // A new viewer gets the panel re-laid out inside CreatePdfViewerCtrl; an
                    // existing one needs the panel re-laid out and redrawn here.
                    if (m_pdfViewerCtrl == null)
                    {
                        m_pdfViewerCtrl = CreatePdfViewerCtrl();
                    }
                    else
                    {
                        monoPanel1.Reallocate();
                        monoPanel1.Refresh();
                    }

                    htmlBrowserImage.Visible = false;
                    if (m_imgViewerCtrl != null)
                    {
                        m_imgViewerCtrl.Visible = false;
                        m_imgViewerCtrl.Clean();
                    }

                    m_pdfViewerCtrl.Visible = true;

                    m_pdfViewerCtrl.LoadPDF(fileName, Path.GetFileName(name));
                }
                else
                {
                    // Other file types bring back the HTML pane with whatever content it already
                    // holds, because its text is not changed here.
                    htmlBrowserImage.Visible = true;
                    if (m_imgViewerCtrl != null)
                    {
                        m_imgViewerCtrl.Visible = false;
                        m_imgViewerCtrl.Clean();
                    }

                    if (m_pdfViewerCtrl != null)
                    {
                        m_pdfViewerCtrl.Visible = false;
                        m_pdfViewerCtrl.Clean();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a PDF viewer that fills monoPanel1, using the configured user application name as
        /// its title, and re-lays out the panel.
        /// </summary>
        private PDFViewerCtrl CreatePdfViewerCtrl()
        {
            PDFViewerCtrl ctrl = new PDFViewerCtrl {AppTitle = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName, Dock = MonoDockStyle.Fill, Visible = true};
            monoPanel1.Controls.Add(ctrl);
            monoPanel1.Reallocate();

            return ctrl;
        }

        /// <summary>
        /// Builds an image viewer that fills monoPanel1 and re-lays out the panel.
        /// </summary>
        private KSImageViewer CreateImgViewerCtrl()
        {
            KSImageViewer ctrl = new KSImageViewer {Dock = MonoDockStyle.Fill};
            monoPanel1.Controls.Add(ctrl);
            monoPanel1.Reallocate();

            return ctrl;
        }

        /// <summary>
        /// Открыть оправдательный документ в окне "Просмотр старых документов"
        /// </summary>
        public void OpenDocument()
        {
            if (!string.IsNullOrEmpty(((ImagesListOutcomeInfo)OutcomeInfo).ReportError))
            {
                return;
            }
        }

        /// <summary>
        /// Открыть протокол
        /// </summary>
        /// <param name="printResult">оправдательный документ</param>
        public void OpenDocument(PrintResult printResult)
        {
            // A result without books opens nothing.
            if ((printResult.Books == null) ||
                (printResult.Books.Count == 0))
            {
                return;
            }

            // Runs the task registered as "Reports.ReportEditManager.View", passing the books, the
            // title and the protocol under those keys.
            TaskProvider.Tasks["Reports.ReportEditManager.View"].Execute(new Dictionary<string, object>
            {
               { "books", printResult.Books },
               { "title", printResult.Title },
               { "protocol", printResult.Protocol },
             });
        }

        /// <summary>
        /// Открыть протокол
        /// </summary>
        /// <param name="books">книги</param>
        /// <param name="files">имена файлов</param>
        /// <param name="protocol">протокол</param>
        public void OpenDocument(List<Book> books, List<string> files, string protocol)
        {
        }

        /// <summary>
        /// Изменить вид: Рядом / Друг на друге
        /// </summary>
        public void ChangeView()
        {
            // Applies the orientation opposite to the current flag and then flips it, so calls
            // alternate: from true it becomes vertical and false, and the next call makes it
            // horizontal and true.
            if (m_viewState1)
            {
                monoSplitContainer1.Orientation = MonoOrientation.Vertical;
            }
            else
            {
                monoSplitContainer1.Orientation = MonoOrientation.Horizontal;
            }

            m_viewState1 = !m_viewState1;
        }

        /// <summary>
        /// Переключить режим с полного сканирования на быстрый просмотр
        /// </summary>
        public void SwitchReviewMode()
        {
        }

        #endregion

        /// <summary>
        /// Обработка события нажатия кнопки "Отменить"
        /// </summary>
        /// <param name="sender">агент</param>
        /// <param name="e">аргументы события</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The state is taken and the field cleared before the event is raised. A handler that
            // calls ShowError again then keeps its new state, and a later close does not raise
            // Canceled a second time.
            DocumentSyncState state = m_syncState;
            m_syncState = null;

            if (Canceled != null)
            {
                Canceled(this, new ImagesEventArgs(state));
            }

            // Cancel leaves itself enabled; StopSaving disables it when the run ends.
            Continue();
        }

        /// <summary>
        /// Обработка события нажатия кнопки "Пропустить"
        /// </summary>
        /// <param name="sender">агент</param>
        /// <param name="e">аргументы события</param>
        private void btnSkip_Click(object sender, EventArgs e)
        {
            // Same sequence as Cancel: hand over the pending state, clear it, then hide the error
            // controls.
            DocumentSyncState state = m_syncState;
            m_syncState = null;

            if (Skipped != null)
            {
                Skipped(this, new ImagesEventArgs(state));
            }

            Continue();
        }

        /// <summary>
        /// Обработка события нажатия кнопки "Повторить"
        /// </summary>
        /// <param name="sender">агент</param>
        /// <param name="e">аргументы события</param>
        private void btnRetry_Click(object sender, EventArgs e)
        {
            // Same sequence as Cancel and Skip, raising Retried instead.
            DocumentSyncState state = m_syncState;
            m_syncState = null;

            if (Retried != null)
            {
                Retried(this, new ImagesEventArgs(state));
            }

            Continue();
        }

        /// <summary>
        /// Clears the error text and hides Skip and Retry, leaving the Cancel button as it is.
        /// </summary>
        private void Continue()
        {
            ultraLabelError.Text = string.Empty;

            btnSkip.Visible = false;
            btnRetry.Visible = false;
        }

        /// <summary>
        /// Действия перед выполнением метода OnAfterAction
        /// </summary>
        protected override void OnBeforeToolClick()
        {
            // Before a tool's action runs, the outcome info receives the active document link and
            // the checked document links, which the action can use.
            MonoTreeNode activeNode = MainTree.ActiveNode;

            INode<INavigationItem> item = activeNode == null
                                              ? null
                                              : (INode<INavigationItem>)(MainTree.ActiveNode.Tag);
            ImagesTreeItem node = item == null ? null : (ImagesTreeItem)item.Data;

            var outcomeInfo = (DocumentOutcomeInfo)OutcomeInfo;

            // ActiveLink is set only for a server document with a non-negative link; otherwise it
            // is null.
            outcomeInfo.ActiveLink = node == null ||
                                     node.DocLevel != ImagesTreeItem.DocLevels.ДокументНаСервере ||
                                     Utils.IsNegative(node.Link)
                                         ? null
                                         : new DocumentLink(node.NodeId);

            List<INode<INavigationItem>> list = MainTree.FindCheckedNodes(true)
                                                        .Select(n => (INode<INavigationItem>)(n.Tag)).ToList();

            // The existing list object is reused and cleared, not replaced.
            if (outcomeInfo.CheckedLinks == null)
            {
                outcomeInfo.CheckedLinks = new List<DocumentLink>();
            }
            else
            {
                outcomeInfo.CheckedLinks.Clear();
            }

            // Only checked server documents with non-negative links are passed on. For example,
            // with three checked nodes, a good server document, a server document with a negative
            // link and a ДокументПоОД, only one link is added.
            foreach (INode<INavigationItem> item1 in list)
            {
                if (((ImagesTreeItem)(item1.Data)).DocLevel != ImagesTreeItem.DocLevels.ДокументНаСервере ||
                    Utils.IsNegative(item1.Data.Link))
                {
                    continue;
                }

                outcomeInfo.CheckedLinks.Add(new DocumentLink(item1.Data.NodeId));
            }
        }

        private void OnActivationTimerTick(object sender, EventArgs e)
        {
            // Switched off first, so each restart by a click produces a single tick.
            m_activationTimer.Enabled = false;

            // Previews are suppressed while saving keeps the toolbar disabled.
            if (!ToolbarsManager.Enabled)
            {
                return;
            }

            // Uses the node that is active when the tick fires, which may differ from the one
            // clicked if the selection moved within the 500 ms.
            MonoTreeNode activeNode = MainTree.ActiveNode;
            if (activeNode == null)
            {
                return;
            }

            if (ImageShow != null)
            {
                // The node is expanded, and ImageShow gets it together with its NodeId as the
                // link.
                activeNode.Expanded = true;

                INode<INavigationItem> item = (INode<INavigationItem>)(activeNode.Tag);

                ImageShow(this, new NavigatorNodeItemEventArgs { NavigationNodeItem = item, NodeLink = item.Data.NodeId });
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _mainTree = new MonoTree();
            ultraLabelStop = new MonoLabel();
            ultraLabelError = new MonoLabel();
            btnCancel = new MonoButton();
            btnSkip = new MonoButton();
            btnRetry = new MonoButton();
            ultraLabelSpeed = new MonoLabel();
            ultraLabelCurrent = new MonoLabel();
            ultraLabelFile = new MonoLabel();
            ultraProgressBar1 = new MonoProgressBar();
            ultraLabelAll = new MonoLabel();
            htmlBrowserImage = new HtmlBrowser();
            ultraToolbarsManager1 = new ToolbarsManager();
            _ImagesListView_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            _ImagesListView_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            _ImagesListView_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            _ImagesListView_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            ultraToolTipManager1 = new MonoToolTipManager();

            htmlBrowserImage.DataSource = null;
            htmlBrowserImage.Dock = MonoDockStyle.Fill;
            htmlBrowserImage.Location = new Point(0, 0);
            htmlBrowserImage.Name = "htmlBrowserImage";

            _mainTree.Dock = MonoDockStyle.Fill;
            _mainTree.Location = new Point(0, 0);
            _mainTree.Name = "_mainTree";
            _mainTree.Size = new Size(487, 167);
            _mainTree.TabIndex = 1;

            ultraLabelStop.BackColor = Color.Transparent;
            ultraLabelStop.ForeColor = Color.Green;
            ultraLabelStop.AutoSize = true;
            ultraLabelStop.Location = new Point(9, 102);
            ultraLabelStop.Name = "ultraLabelStop";
            ultraLabelStop.Size = new Size(130, 14);
            ultraLabelStop.TabIndex = 21;
            ultraLabelStop.Text = @"Сохранение завершено";

            ultraLabelError.BackColor = Color.Transparent;
            ultraLabelError.ForeColor = Color.FromArgb(192, 0, 0);
            ultraLabelError.AutoSize = true;
            ultraLabelError.Location = new Point(9, 97);
            ultraLabelError.Name = "ultraLabelError";
            ultraLabelError.Size = new Size(186, 14);
            ultraLabelError.TabIndex = 17;
            ultraLabelError.Text = @"Ошибка при подписывании файла";

            btnCancel.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            btnCancel.Location = new Point(383, 114);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(80, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = @"Отменить";
            btnCancel.Click += btnCancel_Click;

            btnSkip.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            btnSkip.Location = new Point(297, 114);
            btnSkip.Name = "btnSkip";
            btnSkip.Size = new Size(80, 23);
            btnSkip.TabIndex = 4;
            btnSkip.Text = @"Пропустить";
            btnSkip.Click += btnSkip_Click;

            btnRetry.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            btnRetry.Location = new Point(211, 114);
            btnRetry.Name = "btnRetry";
            btnRetry.Size = new Size(80, 23);
            btnRetry.TabIndex = 3;
            btnRetry.Text = @"Повторить";
            btnRetry.Click += btnRetry_Click;

            ultraLabelSpeed.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            ultraLabelSpeed.BackColor = Color.Transparent;
            ultraLabelSpeed.AutoSize = true;
            ultraLabelSpeed.Location = new Point(387, 76);
            ultraLabelSpeed.Name = "ultraLabelSpeed";
            ultraLabelSpeed.Size = new Size(61, 14);
            ultraLabelSpeed.TabIndex = 16;
            ultraLabelSpeed.Text = @"1,7 МБ/сек";

            ultraLabelCurrent.BackColor = Color.Transparent;
            ultraLabelCurrent.AutoSize = true;
            ultraLabelCurrent.Location = new Point(7, 30);
            ultraLabelCurrent.Name = "ultraLabelCurrent";
            ultraLabelCurrent.Size = new Size(235, 14);
            ultraLabelCurrent.TabIndex = 15;
            ultraLabelCurrent.Text = @"Сохранено: 3 документа (2 файла,   5,7 Мб)";

            ultraLabelFile.BackColor = Color.Transparent;
            ultraLabelFile.ForeColor = Color.DarkBlue;
            ultraLabelFile.AutoSize = true;
            ultraLabelFile.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            ultraLabelFile.Location = new Point(7, 50);
            ultraLabelFile.Name = "ultraLabelFile";
            ultraLabelFile.Size = new Size(267, 14);
            ultraLabelFile.TabIndex = 14;
            ultraLabelFile.Text = @"Infragistics2.UltraWinListView.v10.3.dll (1,7 Мб)";

            ultraProgressBar1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ultraProgressBar1.Location = new Point(7, 70);
            ultraProgressBar1.Name = "ultraProgressBar1";
            ultraProgressBar1.Size = new Size(375, 23);
            ultraProgressBar1.Step = 1;
            ultraProgressBar1.TabIndex = 11;
            ultraProgressBar1.Text = @"Оставшееся время: 12 сек.";
            ultraProgressBar1.Value = 52;

            ultraLabelAll.BackColor = Color.Transparent;
            ultraLabelAll.AutoSize = true;
            ultraLabelAll.Location = new Point(7, 10);
            ultraLabelAll.Name = "ultraLabelAll";
            ultraLabelAll.Size = new Size(214, 14);
            ultraLabelAll.TabIndex = 13;
            ultraLabelAll.Text = @"Всего: 4 документа (3 файла,   12,4 Мб)";

            _ImagesListView_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _ImagesListView_Toolbars_Dock_Area_Left.Name = "_ImagesListView_Toolbars_Dock_Area_Left";
            _ImagesListView_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager1;

            _ImagesListView_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _ImagesListView_Toolbars_Dock_Area_Right.Name = "_ImagesListView_Toolbars_Dock_Area_Right";
            _ImagesListView_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager1;

            _ImagesListView_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _ImagesListView_Toolbars_Dock_Area_Top.Name = "_ImagesListView_Toolbars_Dock_Area_Top";
            _ImagesListView_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager1;

            _ImagesListView_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
            _ImagesListView_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _ImagesListView_Toolbars_Dock_Area_Bottom.Name = "_ImagesListView_Toolbars_Dock_Area_Bottom";
            _ImagesListView_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager1;

            ultraToolTipManager1.ContainingControl = this;

            {
                monoPanel1 = new MonoPanel { Dock = MonoDockStyle.Fill, BackColor = SystemColors.AppWorkspace, Visible = true };
                monoPanel1.Controls.Add(htmlBrowserImage);

                monoSplitContainer1 = new MonoSplitContainer();
                monoSplitContainer1.Dock = MonoDockStyle.Fill;
                monoSplitContainer1.Orientation = MonoOrientation.Horizontal;
                monoSplitContainer1.Name = "splitContainer";

                monoSplitContainer1.Panel1.Controls.Add(_mainTree);
                monoSplitContainer1.Panel2.Controls.Add(monoPanel1);
                monoSplitContainer1.SplitterDistance = 200;
            }
            Controls.Add(monoSplitContainer1);


            Controls.Add(_ImagesListView_Toolbars_Dock_Area_Left);
            Controls.Add(_ImagesListView_Toolbars_Dock_Area_Right);
            Controls.Add(_ImagesListView_Toolbars_Dock_Area_Bottom);
            Controls.Add(_ImagesListView_Toolbars_Dock_Area_Top);

            // ImagesListView
            Name = "ImagesListView";
            Text = "ImagesListView";
        }

        #endregion
    }
}
