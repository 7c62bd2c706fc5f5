/*
 * Shows a desktop bookmark taken from a DesktopViewState inside a nested form and routes toolbar
 * commands to handlers. Draw binds the bookmark to the model and makes sure its group table has a
 * root entry under Guid.Empty. It then builds a KSDesktop control whose toolbar tools are found by
 * string key. Lock toggling, level-up navigation, Esc handling and deletion of selected items are
 * handled here. Refresh, manager, save and removal actions are passed on by raising
 * OperationDesktop with a DesktopEnum action code. Draw must run first, because every handler
 * reads the control and bookmark it sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Desktop;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.ExplorerBar;
using Allabex.Core.Tree;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Configuration;
using Allabex.Core.DomainModels;
using Allabex.Core.MonoViews.Controls.Desktop;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;

namespace Allabex.Core.MonoViews.UI
{
    public class DesktopView2 : NestedFormView, IDesktopView
    {
        /// <summary>
        /// Built by NewControl during Draw; every toolbar lookup below goes through its
        /// ToolbarsManager by tool key.
        /// </summary>
        private KSDesktop m_desktopControl;
        #region [Свойства]
        public DesktopBookmark DesktopBookmark
        {
            get { return m_mainDesktop; }
            set { m_mainDesktop = value; }
        }
        private DesktopBookmark m_mainDesktop;
        #endregion
        #region "Приватные переменные"
        private Guid m_currentNodeGuid;
        /// <summary>
        /// The same list instance is stored in the bookmark's Groups table, so changes to it change
        /// the bookmark's groups directly.
        /// </summary>
        private List<string> m_currentGroups;
        /// <summary>
        /// Moved toward the root by LevelUp and passed along with each RemoveItem event.
        /// </summary>
        private INode<INavigationItem> m_currentDesktopNode;
        #endregion

        /// <summary>
        /// Static, so all instances share one value; each Initialize overwrites it with the current
        /// bookmark's font color.
        /// </summary>
        public static Color UserFolderColorTitle;
        #region [Конструкторы]
        public DesktopView2()
        {
        }
        #endregion
        #region [Методы]
        #region [Публичные методы]
        public override void Draw(IViewState viewState)
        {
            // Any other state type is ignored, and base.Draw is not called for it.
            var state = viewState as DesktopViewState;
            if (state == null) return;

            // Direct casts, so a desktop that is not a DesktopBookmark, or a model that is not a
            // DesktopModel2, throws InvalidCastException.
            m_mainDesktop = (DesktopBookmark)state.Desktop;
            ((DesktopModel2)OutcomeInfo).DesktopBookmark = m_mainDesktop;

            // An empty table replaces a null one so that the Count check below cannot throw.
            if (m_mainDesktop.Groups == null)
                m_mainDesktop.Groups = new Hashtable();

            // An empty table gets a root entry keyed by Guid.Empty, holding a new list shared with
            // m_currentGroups.
            if (m_mainDesktop.Groups.Count == 0)
            {
                m_currentNodeGuid = Guid.Empty;
                m_currentGroups = new List<string>();
                m_mainDesktop.Groups.Add(m_currentNodeGuid, m_currentGroups);
            }
            else
            {
                // Hashtable returns null for a missing key, so a non-empty table with no
                // Guid.Empty entry leaves m_currentGroups null.
                m_currentGroups = (List<string>)m_mainDesktop.Groups[Guid.Empty];
            }
            Text = m_mainDesktop.Name;
            // Runs after the bookmark is assigned, because building the control reads
            // m_mainDesktop.
            Initialize();
            base.Draw(viewState);
        }
        #endregion
        #region [Приватные методы]
        private void Initialize()
        {
            // Loads the window icon, builds the desktop control, sets the shared title color and
            // fills a blank bookmark name with the default.
            Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("desktop");
            NewControl();
            UserFolderColorTitle = m_mainDesktop.FontColor;
            if (string.IsNullOrEmpty(m_mainDesktop.Name))
                m_mainDesktop.Name = "Рабочий стол";
        }
        /// <summary>
        /// Syncs the lock button with the bookmark's ReadOnly flag and enables the base-save tool.
        /// </summary>
        private void InitializeDesktopControl()
        {
            SetLockImage();
            m_desktopControl.ToolbarsManager.Tools[@"btnSaveBase"].SharedProps.Enabled = true;
        }
        private void NewControl()
        {
            // The control gets the bookmark and the shared desktop explorer bar, subscribes to
            // view events, and only then is added to the form.
            m_desktopControl = new KSDesktop(m_mainDesktop)
                                  {
                                      DesktopExplorerBar = ExplorerBarManager.DesktopExplorerBar
                                  };
            m_desktopControl.SubscribeToViewEvents();
            Controls.Add(m_desktopControl);
            InitializeDesktopControl();
        }
        /// <summary>
        /// Flips ReadOnly and renames the explorer-bar group from OldName to Name. It then redraws
        /// the lock button, records this desktop as the last one in settings, and raises a
        /// bookmark-list save.
        /// </summary>
        private void Locked()
        {
            m_mainDesktop.ReadOnly = !m_mainDesktop.ReadOnly;
            ExplorerBarManager.DesktopExplorerBar.RenameGroupByName(m_mainDesktop.OldName, m_mainDesktop.Name);
            SetLockImage();
            SaveProperty();
            Save();
        }
        /// <summary>
        /// When ReadOnly is false, the tool ends up with the unlock32 image and the caption
        /// "Пользовательский"; when true, lock32 and "Системный". btnSaveBaseUsers is enabled only
        /// while ReadOnly is true.
        /// </summary>
        private void SetLockImage()
        {
            m_desktopControl.ToolbarsManager.Tools[@"btnLock"].Image =
                        !m_mainDesktop.ReadOnly
                ? ResourceProvider.ResourceProvider.LoadImage(@"unlock")
                : ResourceProvider.ResourceProvider.LoadImage(@"lock");

            m_desktopControl.ToolbarsManager.Tools[@"btnLock"].Image =
                !m_mainDesktop.ReadOnly
                ? ResourceProvider.ResourceProvider.LoadImage(@"unlock32")
                : ResourceProvider.ResourceProvider.LoadImage(@"lock32");

            ((ToolPropsBase)m_desktopControl.ToolbarsManager.Tools[@"btnLock"].SharedProps).Caption =
                         !m_mainDesktop.ReadOnly ? "Пользовательский" : "Системный";

            m_desktopControl.ToolbarsManager.Tools[@"btnSaveBaseUsers"].SharedProps.Enabled = m_mainDesktop.ReadOnly;

        }

        /// <summary>
        /// Dispatches on the clicked tool's key and ignores unknown keys; with no OperationDesktop
        /// subscribers, the event-based actions do nothing.
        /// </summary>
        private void UltraToolbarsManagerToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "btnUp":
                    LevelUp();
                    break;
                case "btnDelete":
                    ItemDelete();
                    break;
                case "btnRefresh":
                    // Refresh sends the model, the bookmark and a one-element list with the
                    // desktop's name.
                    if (OperationDesktop != null)
                        OperationDesktop(this, new DesktopEventArgs(DesktopEnum.ActRefreshButton)
                        {
                            OutcomeInfo = OutcomeInfo,
                            DesktopBookmark = m_mainDesktop,
                            ListName = new List<string> { DesktopBookmark.Name }
                        });
                    break;
                case "btnManagerDesktops":
                    if (OperationDesktop != null)
                        OperationDesktop(this, new DesktopEventArgs(DesktopEnum.ActManagerDesktops));
                    break;
                case "btnLock":
                    Locked();
                    break;
                case "btnSaveBase":
                    if (OperationDesktop != null)
                        OperationDesktop(this, new DesktopEventArgs(DesktopEnum.ActSaveDesktopBase)
                        {
                            OutcomeInfo = OutcomeInfo,
                            DesktopBookmark = m_mainDesktop
                        });
                    break;
                case "btnSaveBaseUsers":
                    // Only the desktop name is sent with the user-base save.
                    if (OperationDesktop != null)
                        OperationDesktop(this, new DesktopEventArgs(DesktopEnum.ActSaveUserDesktopBase) { Name = m_mainDesktop.Name });
                    break;
            }
        }

        /// <summary>
        /// Requires both a parent node and a combo tree. Trims the last backslash segment from the
        /// combo text, e.g. "Root\A\B" finds the backslash at 6 and becomes "Root\A". Text with no
        /// backslash, or one only at index 0, is left as is.
        /// </summary>
        private void LevelUp()
        {
            if (m_currentDesktopNode.Parent != null && m_desktopControl.ComboBoxTree != null)
            {
                m_currentDesktopNode = m_currentDesktopNode.Parent;

                var n = m_desktopControl.ComboBoxTree.Text.LastIndexOf(@"\", StringComparison.Ordinal);
                if (n > 0) m_desktopControl.ComboBoxTree.Text = m_desktopControl.ComboBoxTree.Text.Remove(n);
            }
        }

        
        private void SaveProperty()
        {
            // Persists this desktop's name as the last opened desktop.
            DesktopSettings.InstanceDesktop.LastDesktop = m_mainDesktop.Name;
            DesktopSettings.Save();
        }

        private void UserDesktop_Selected(object sender, System.EventArgs e)
        {
        }
        private void m_desktopControl_Save(object sender, EventArgs e)
        {
            Save(true);
        }
        /// <summary>
        /// Raises the save event only when modified is true.
        /// </summary>
        private void Save(bool modified)
        {
            if(modified)
                Save();
        }
        private void FormDesktopShortCut(MonoKeyEventArgs e)
        {
            // Key code 27; on an editable desktop, every selected item is reset through Default.
            if (e.KeyValue == 27)//esc
            {
                if(!m_mainDesktop.ReadOnly)
                    foreach (var item in m_desktopControl.UserDesktop.SelectedItems)
                    {
                        item.Default();
                    }
            }
        }

        #region IDesktopView Members

        /// <summary>
        /// Закрыть все сетки старого рабочего стола и открыть вновь от корневой записи
        /// </summary>
        public void Collapse(bool value)
        {
        }
        public void RefreshDesktop(bool modified)
        {
        }
        public void RenameDesktop(string newName)
        {
        }
        public void GetCutItems(List<INode<INavigationItem>> cutItems)
        {
        }
        public void ChangeDesktopInBase(DesktopMode mode)
        {
        }
        public void Synchronize()
        {
        }
        #endregion
        #endregion

        #region [События]
        public event EventHandler<DesktopEventArgs> OperationDesktop;
        /// <summary>
        /// Raises ActSaveUserListBookmark with no bookmark or model attached.
        /// </summary>
        internal void Save()
        {
            if (OperationDesktop != null)
                OperationDesktop(this, new DesktopEventArgs(DesktopEnum.ActSaveUserListBookmark));
        }
        #endregion
        private void ItemDelete()
        {
            List<KSDesktopItem> items = m_desktopControl.UserDesktop.SelectedItems;
            // An empty selection returns before any prompt is shown.
            if (items.Count == 0)
                return;
            // One item uses the singular word and more than one uses the plural.
            var text = items.Count <= 1 ? "ярлык" : "ярлыки";
            if (ChooseBox.Show(string.Format("Вы действительно хотите удалить {0}?", text), @"Подтверждение удаления ярлыка",
                    ChooseBoxButtons.YesNo, ChooseIcons.Question)
                == ChooseBoxDialogResult.No)
                return;
            // Each item is removed from the control first, and then a RemoveItem event carries the
            // bookmark, the current node and the item's content.
            foreach (KSDesktopItem item in items)
            {
                item.Remove();
                if (OperationDesktop != null) 
                    OperationDesktop(this, new DesktopEventArgs(DesktopEnum.RemoveItem)
                    {
                        DesktopBookmark = m_mainDesktop,
                        DesktopNode = m_currentDesktopNode,
                        DesktopItem = item.Content
                    });
            }

            // The delete tool is disabled because the selection has just been removed.
            m_desktopControl.ToolbarsManager.Tools[@"btnDelete"].SharedProps.Enabled = false;
            RefreshDesktop(true);

        }
        #endregion
    }
}
