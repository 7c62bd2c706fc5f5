/*
 * Builds menus and toolbars on a ToolbarsManager from trees of navigation items, and later
 * refreshes the windows and bookmarks submenus of the main menu. BuildMenu, BuildToolbar and
 * AddToolbar each first get a toolbar from AddToolbarInternal, which reuses and empties a toolbar
 * with the same key or creates one. AddToolbarInternal also records the manager under that toolbar
 * key in a static map. Tools are then made by CreateTool for one node and by CreateToolBase for a
 * node and its descendants; each tool is registered once in the manager's shared Tools collection
 * and then placed on toolbars or popups by key. The static maps and CheckedTools are shared by
 * every manager, and UpdateWindowsList and UpdateBookmarkList need a MAINMENU toolbar to exist
 * already, since GetPopupMenuTool throws without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Logging;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Plugins;
using Allabex.Core.Tree;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.UIBuilders {
    public static class MonoToolbarsBuilder
    {
        #region Fields

        private static int m_group = -1;

        /// <summary>
        /// Maps a toolbar key to the manager that holds it; AddToolbarInternal fills it and
        /// RemoveToolbar empties it per key, so a key built on two managers keeps only the latest
        /// one.
        /// </summary>
        private static readonly Dictionary<string, ToolbarsManager> m_ultraToolbarsManagers = new Dictionary<string, ToolbarsManager>();

        /// <summary>
        /// Docked row counters keyed by the manager's hash code; an entry starts at 0 the first
        /// time a manager is read or incremented.
        /// </summary>
        private static readonly Dictionary<int, int> m_currentDockedRows = new Dictionary<int, int>();

        #endregion

        #region Properties
        public const string OPTION_SET_KEY = "1";

        /// <summary>
        /// Keyed by a node's code, or by its gate code when the code is empty; in each array, slot
        /// 0 holds the state button built on MAINTOOLBAR, slot 1 the one built on another toolbar
        /// and slot 2 that button's node. This class only adds entries.
        /// </summary>
        public static Dictionary<string, object[]> CheckedTools { get; private set; }

        #endregion

        #region Constructor

        static MonoToolbarsBuilder()
        {
            CheckedTools = new Dictionary<string, object[]>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// An unknown key gives null instead of throwing, so callers such as GetToolbar can fall
        /// back.
        /// </summary>
        public static ToolbarsManager GetToolbarsManager(string key)
        {
            return !m_ultraToolbarsManagers.ContainsKey(key) ? null : m_ultraToolbarsManagers[key];
        }

        public static void RemoveToolbar(string key)
        {
            if (m_ultraToolbarsManagers.ContainsKey(key)) {
                m_ultraToolbarsManagers.Remove(key);
            }

        }
        /// <summary>
        /// Only drops the key-to-manager entry for each toolbar; the toolbars themselves stay on
        /// the manager.
        /// </summary>
        public static void ReleaseToolbarsManager(this ToolbarsManager manager)
        {
            foreach (Toolbar toolbar in manager.Toolbars) {
                RemoveToolbar(toolbar.Key);
            }
        }
        /// <summary>
        /// Names longer than 22 characters become the first 19 characters plus "...", which is 22
        /// again; for example, a 25-character name keeps its first 19. A name of exactly 22
        /// characters is kept whole.
        /// </summary>
        public static string GetShortCaption(string name)
        {
            if (name.Length > 22) {
                return name.Substring(0, 19) + "...";
            } else return name;
        }

        /// <summary>
        /// Prefixes the toolbar key so that tool keys stay distinct per toolbar: "SAVE" on toolbar
        /// "T1" becomes "T1_SAVE", while on MAINMENU it stays "SAVE". A null or empty key gives an
        /// empty string, which CreateTool treats as "no tool".
        /// </summary>
        public static string GetKey(this Toolbar toolbar, string key)
        {
            return !string.IsNullOrEmpty(key) ? toolbar.Key != "MAINMENU" ? toolbar.Key + "_" + key : key : string.Empty;
        }

        /// <summary>
        /// Strips the prefix only for MAINTOOLBAR, so "MAINTOOLBAR_SAVE" gives "SAVE"; keys of
        /// every other toolbar come back unchanged.
        /// </summary>
        public static string GetKeyBack(this Toolbar toolbar, string key)
        {
            return toolbar.Key == "MAINTOOLBAR" && key.StartsWith(toolbar.Key + "_") ? key.Substring(toolbar.Key.Length + 1) : key;
        }

        /// <summary>
        /// Returns the instance registered under this key in the recorded manager, or the given
        /// toolbar when the key is not mapped.
        /// </summary>
        public static Toolbar GetToolbar(this Toolbar toolbar)
        {
            ToolbarsManager tm = GetToolbarsManager(toolbar.Key);
            return tm != null ? tm.Toolbars[toolbar.Key] : toolbar;
        }

        #endregion

        #region Impl
        /// <summary>
        /// The toolbar is docked at the top; any failure is shown and logged, and null is returned.
        /// </summary>
        private static Toolbar CreateToolbar(string code, string caption, bool isMainMenu)
        {
            try {
                var toolek = new Toolbar(code);
                toolek.DockedPosition = DockedPosition.Top;
                var bar = toolek;

                // The main menu bar spans the whole row and cannot float or be hidden, while
                // ordinary toolbars can do both and show images only (064 has no hover-only style).
                if (isMainMenu) {
                    bar.IsMainMenuBar = true;
                    bar.Settings.AllowFloating = MonoDefaultableBoolean.False;
                    bar.Settings.AllowHiding = MonoDefaultableBoolean.False;
                    bar.Settings.FillEntireRow = MonoDefaultableBoolean.True;
                    bar.Settings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;
                }
                else {
                    bar.Settings.AllowFloating = MonoDefaultableBoolean.True;
                    bar.Settings.AllowHiding = MonoDefaultableBoolean.True;
                    bar.Settings.FillEntireRow = MonoDefaultableBoolean.False;
                    bar.Settings.ToolDisplayStyle = ToolDisplayStyle.ImageOnlyOnToolbars;
                }
                return bar;
            }
            catch (Exception ex) {
                ErrorHelper.ShowAndLogError("Не удалось создать панель инструментов " + code, ex);
                return null;
            }
        }

        /// <summary>
        /// Shorthand that sets the first-in-group flag to true.
        /// </summary>
        private static void SetFirstInGroup(this ToolBase toolBase)
        {
            SetFirstInGroup(toolBase, true);
        }
        /// <summary>
        /// Sets the flag on the instance properties; a null tool or null instance properties are
        /// ignored, so callers may pass a tool that was never placed.
        /// </summary>
        private static void SetFirstInGroup(this ToolBase toolBase, bool state)
        {
            if (toolBase != null && toolBase.InstanceProps != null) {
                toolBase.InstanceProps.IsFirstInGroup = state;
            }
        }

        /// <summary>
        /// Creates the counter at 0 on first read, so an unseen manager never makes the lookup
        /// fail.
        /// </summary>
        private static int GetCurrentDockedRow(this ToolbarsManager toolbarsManager)
        {
            var hash = toolbarsManager.GetHashCode();
            if (!m_currentDockedRows.ContainsKey(hash)) {
                m_currentDockedRows[hash] = 0;
            }
            return m_currentDockedRows[hash];
        }

        /// <summary>
        /// Returns the value after incrementing, so the first call for an unseen manager gives 1.
        /// </summary>
        private static int IncrementCurrentDockedRow(this ToolbarsManager toolbarsManager)
        {
            var hash = toolbarsManager.GetHashCode();
            if (!m_currentDockedRows.ContainsKey(hash)) {
                m_currentDockedRows[hash] = 0;
            }
            m_currentDockedRows[hash]++;
            return m_currentDockedRows[hash];
        }

        /// <summary>
        /// Places the tool instance on the toolbar and returns the instance the collection gives
        /// back, which callers keep as the placed tool.
        /// </summary>
        private static ToolBase AddTool(this Toolbar toolbar, ToolBase toolBase)
        {
            return toolbar.Tools.Add(toolBase);
        }
        private static Toolbar AddToolbarInternal(this ToolbarsManager utm, string code, string caption, bool isMainMenu)
        {
            return AddToolbarInternal(utm, code, caption, isMainMenu, true);
        }

        /// <summary>
        /// A toolbar with this code is reused after ClearTools empties it and drops its shared
        /// tools, so a rebuild does not pile up duplicates; otherwise a new one is created and
        /// added. If AddRange throws IndexOutOfRangeException, the toolbar is looked up by code
        /// instead, and any other failure is shown, logged and returned as null, which every caller
        /// checks.
        /// </summary>
        private static Toolbar AddToolbarInternal(this ToolbarsManager utm, string code, string caption, bool isMainMenu, bool addNewRow)
        {
            Toolbar toolbar;
            try {
                if (utm.Toolbars.Exists(code)) {
                    toolbar = utm.Toolbars[code];
                    toolbar.Tools.ClearTools(toolbar.Key, toolbar.ToolbarsManager);
                }
                else {
                    try {
                        toolbar = CreateToolbar(code, caption, isMainMenu);
                        utm.Toolbars.AddRange(new[] { toolbar });
                    }
                    catch (IndexOutOfRangeException) {
                        toolbar = utm.Toolbars[code];
                    }
                }
            }
            catch (Exception ex) {
                ErrorHelper.ShowAndLogError("Не удалось добавить панель инструментов " + code, ex);
                return null;
            }
            // Runs after either branch, so GetToolbarsManager and GetToolbar can find the manager
            // from the toolbar key; an earlier mapping for this key is overwritten.
            m_ultraToolbarsManagers[toolbar.Key] = utm;
            return toolbar;
        }

        /// <summary>
        /// Always takes index 0 until the collection is empty, because each removal shifts the rest
        /// down. Popup menus are emptied recursively first with a null toolbar key, so the bookmark
        /// cleanup below runs only for top-level tools. The shared tool with the same key is then
        /// removed from the manager, and its Tag is kept for matching.
        /// </summary>
        private static void ClearTools(this ToolsCollectionBase toolsCollection, string toolbarKey, ToolbarsManager toolbarsManager)
        {
            while (toolsCollection.Count > 0) {
                ToolBase toolBase = toolsCollection[0];

                if (toolBase is PopupMenuTool) {
                    ClearTools(((PopupMenuTool)toolBase).Tools, null, toolbarsManager);
                }
                toolsCollection.Remove(toolBase);

                object tag = null;
                if (toolbarsManager.Tools.Exists(toolBase.Key)) {
                    tag = toolbarsManager.Tools[toolBase.Key].Tag;
                    toolbarsManager.Tools.Remove(toolbarsManager.Tools[toolBase.Key]);
                }

                // For the bookmark toolbar, entries in the bookmarks submenu whose shared tool
                // carries the same Tag object are removed as well. The index only advances when
                // nothing is removed, since a removal moves the next entry into slot i.
                if (toolbarKey == "BookmarkToolbar") {
                    PopupMenuTool popupMenuTool = GetPopupMenuTool(toolbarsManager, "MENU_PAD_BOOKMARK");
                    if (popupMenuTool != null) {
                        int i = 0;
                        while (i < popupMenuTool.Tools.Count) {
                            ToolBase menuTool = popupMenuTool.Tools[i];
                            if (tag != null && toolbarsManager.Tools.Exists(menuTool.Key) && tag == toolbarsManager.Tools[menuTool.Key].Tag) {
                                toolbarsManager.Tools.Remove(toolbarsManager.Tools[menuTool.Key]);
                                popupMenuTool.Tools.Remove(menuTool);
                            }
                            else i++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws when the manager has no MAINMENU toolbar; a missing submenu key is only logged
        /// and gives null, and so does a tool under that key that is not a PopupMenuTool.
        /// </summary>
        private static PopupMenuTool GetPopupMenuTool(this ToolbarsManager mainMenu, string menuKey)
        {
            if (mainMenu.Toolbars.IndexOf("MAINMENU") < 0) {
                throw new Exception("Неверный формат меню.");
            }

            var mainMenuToolbar = mainMenu.Toolbars["MAINMENU"];
            if (mainMenuToolbar.Tools.IndexOf(menuKey) < 0) {
                Loggers.Main.Error("Не найдено подменю " + menuKey);
                return null;
            }

            PopupMenuTool popupMenuTool = mainMenuToolbar.Tools[menuKey] as PopupMenuTool;
            return popupMenuTool;
        }

        /// <summary>
        /// Keeps ten window slots with keys MENU_WINDOWS_WIN__0 to MENU_WINDOWS_WIN__9 in the
        /// windows submenu, and shows one slot per open form. It also adds a single "Окна..." entry
        /// that opens the full window list.
        /// </summary>
        public static void UpdateWindowsList(this ToolbarsManager mainMenu, MonoForm[] forms)
        {
            var popupMenuTool = GetPopupMenuTool(mainMenu, "MENU_PAD_WINDOWS");
            if (popupMenuTool == null) return;
            List<ToolBase> items = popupMenuTool.Tools.Cast<ToolBase>().Where(tool => tool.Key.StartsWith("MENU_WINDOWS_WIN__")).ToList();

            // Creates only the missing slots: with 3 existing slots, i runs from 3 to 9 and makes
            // seven. Each one is built from a one-node tree, so CreateTool on MAINMENU keeps the
            // key unprefixed. Slot 0 is a toggle button and starts the group.
            for (int i = items.Count; i < 10; i++) {
                var tree = NodeTree<INavigationItem>.Provider.NewTree();
                var node = new NavigationItem {
                    Code = "MENU_WINDOWS_WIN__" + i,
                    Name = "",
                    PluginName = "Allabex.Core.Plugins.WinActivateChild@Allabex.Core.Plugins.dll"
                };

                if (i == 0) {
                    node.NodeStyle = UINodeStyle.ToggleButton;
                }

                tree.AddChild(node);
                ToolBase mainMenuTool = CreateTool(mainMenu, mainMenu.Toolbars["MAINMENU"], tree[node]);

                ToolBase toolBase = popupMenuTool.Tools.AddTool(mainMenuTool.Key);
                if (i == 0) {
                    toolBase.SetFirstInGroup();
                }
                items.Add(mainMenuTool);
            }

            // Slot i is visible only when form i exists, with the caption "i+1 title"; with two
            // forms, slots 0 and 1 read "1 …" and "2 …", and slots 2 to 9 are hidden with empty
            // captions. Slots beyond the tenth are left untouched.
            for (int i = 0; i < 10; i++) {
                items[i].SharedProps.Visible = i < forms.Length;
                items[i].SharedProps.Caption = !items[i].SharedProps.Visible ? "" : string.Format("{0} {1}", i + 1, forms[i].Text);
            }

            // The window-list entry is created only once; after that it is marked first in its
            // group only when no forms are open.
            if (popupMenuTool.Tools.IndexOf("MENU_ITEM_WINDOWS") < 0) {
                var tree = NodeTree<INavigationItem>.Provider.NewTree();
                var node = new NavigationItem {
                    Code = "MENU_ITEM_WINDOWS",
                    Name = "Окна...",
                    PluginName = "Allabex.Core.Plugins.ShowWinList@Allabex.Core.Plugins.dll"
                };
                tree.AddChild(node);
                ToolBase mainMenuTool = CreateTool(mainMenu, mainMenu.Toolbars["MAINMENU"], tree[node]);

                popupMenuTool.Tools.AddTool(mainMenuTool.Key);
            }
            popupMenuTool.Tools["MENU_ITEM_WINDOWS"].SetFirstInGroup(forms.Length == 0);
        }

        /// <summary>
        /// Top-level bookmarks, whose parent is the root, get a shortened caption, while nested
        /// ones keep the full name. With no description the tooltip is the plain name; otherwise it
        /// is a bold name followed by the description, with each newline turned into &lt;br/&gt;.
        /// Enabled sets the tool state and clears both ExecuteAccessDeny and ViewStandardModeDeny
        /// in the node's mask; disabled sets both.
        /// </summary>
        public static void SetBookmarkProperties(this ToolBase tool, INode<INavigationItem> node)
        {
            tool.SharedProps.Caption = node.Parent != null && node.Parent.IsRoot
                ? GetShortCaption(node.Data.Name)
                : node.Data.Name;
            if (string.IsNullOrEmpty(((BookmarkItem)node.Data).Description)) {
                tool.SharedProps.ToolTipText = node.Data.Name;
                tool.SharedProps.ToolTipTextFormatted = null;
            }
            else {
                tool.SharedProps.ToolTipTextFormatted = string.Format("<b>{0}</b><br/>{1}", node.Data.Name, ((BookmarkItem)node.Data).Description.Replace(Environment.NewLine, "<br/>"));
            }
            tool.SharedProps.Enabled = ((BookmarkItem)node.Data).Enabled;
            if (((BookmarkItem)node.Data).Enabled) {
                ((NavigationItem)(BookmarkItem)node.Data).Mask &= ~(AccessMask.ExecuteAccessDeny | AccessMask.ViewStandardModeDeny);
            }
            else {
                ((NavigationItem)(BookmarkItem)node.Data).Mask |= AccessMask.ExecuteAccessDeny | AccessMask.ViewStandardModeDeny;
            }

        }
        /// <summary>
        /// Rebuilds the bookmarks submenu. Entries whose keys are in BookmarkMenuItems are kept,
        /// every other entry's shared tool is removed from the manager, and the kept entries are
        /// re-added after a Clear. One copy of each BookmarkToolbar tool is then appended, built
        /// again from the node stored in that tool's shared Tag.
        /// </summary>
        public static void UpdateBookmarkList(this ToolbarsManager ultraToolbarsManager)
        {
            var popupMenuTool = GetPopupMenuTool(ultraToolbarsManager, "MENU_PAD_BOOKMARK");
            if (popupMenuTool == null) return;
            List<ToolBase> items = new List<ToolBase>();
            ToolBase tool;
            foreach (ToolBase item in popupMenuTool.Tools) {
                if ((ToolbarConstants.BookmarkMenuItems.Contains(item.Key))) {
                    items.Add(item);
                }
                else if (ultraToolbarsManager.Tools.Exists(item.Key)){
                    ultraToolbarsManager.Tools.Remove(ultraToolbarsManager.Tools[item.Key]);
                }
            }
            popupMenuTool.Tools.Clear();
            foreach (ToolBase item in items) {
                popupMenuTool.Tools.Add(item);
            }

            var utb = ultraToolbarsManager.Toolbars["BookmarkToolbar"];
            if (utb == null)
                return;
            foreach (ToolBase toolBase in utb.Tools) {
                // CreateTool composes a new key for BookmarkToolbar, so the menu copy is a
                // separate shared tool. Its caption is reset to the full name afterwards, because
                // SetBookmarkProperties shortens top-level bookmark captions. Child entries of a
                // popup are copied by key from the toolbar's popup.
                INode<INavigationItem> mItem = (INode<INavigationItem>)ultraToolbarsManager.Tools[toolBase.Key].Tag;
                tool = CreateTool(ultraToolbarsManager, utb, mItem);
                tool.SharedProps.Caption = mItem.Data.Name;
                PopupMenuTool tPopupMenuTool = tool as PopupMenuTool;
                if(tPopupMenuTool!=null){
                    foreach (var menuTool in ((PopupMenuTool)toolBase).Tools) {
                     tPopupMenuTool.Tools.AddTool(menuTool.Key);
                    }
                }
                popupMenuTool.Tools.Add(tool);
            }
        }

        /// <summary>
        /// Builds and registers one shared tool for a node and returns it, or null when there is no
        /// key, viewing is denied, the style is unsupported or registration fails.
        /// </summary>
        private static ToolBase CreateTool(this ToolbarsManager utm, Toolbar toolbar, INode<INavigationItem> item)
        {

            string linkVar = item.Data is NavigatorNode ? ((NavigatorNode)item.Data).Link_Var : null;
            string gateCode = item.Data is NavigatorNode ? ((NavigatorNode)item.Data).GateCode : null;

            var key = item.Data.Code;

            // On NAVIGATORTREE the gate code replaces the code when the code is empty or a
            // Link_Var is set, and it is not prefixed: code "A", Link_Var "x", gate "G" gives key
            // "G". On BookmarkToolbar the code, or else the gate code, gets "_#$%" and the
            // GetULink31 result appended and is then prefixed. Any other toolbar just prefixes the
            // code.
            switch (toolbar.Key) {
              case "NAVIGATORTREE":
                if (string.IsNullOrEmpty(key) || !string.IsNullOrEmpty(linkVar))
                  key = gateCode;
                break;
              case "BookmarkToolbar":
                if (string.IsNullOrEmpty(key)) {
                  key = gateCode;
                }

                if (!string.IsNullOrEmpty(key))  {
                    key = GetKey(toolbar, key + "_#$%" + Allabex.Core.Utils.Utils.GetULink31());
                }
                break;
              default:
                key = GetKey(toolbar, key);
                break;
            }
            if (string.IsNullOrEmpty(key)) return null;
            //удаляем сформированный инструмент панели инструментов с таким же ключом, если в менеджере уже существует
            if (utm.Tools.Exists(key)) {
                utm.Tools.Remove(utm.Tools[key]);
            }
            ToolBase result = null;
            // The stale tool with this key has already been removed, so a node whose viewing is
            // denied also loses any earlier tool.
            if ((item.Data.Mask & AccessMask.ViewAccessDeny) != 0) {
                return null;
            }
            // Buttons need a plugin name. Popups need at least one viewable descendant anywhere
            // below them with a plugin, or they fall back to a button when they have their own
            // plugin. Separators become hidden labels.
            switch (item.Data.NodeStyle) {
                case UINodeStyle.SimpleButton:
                case UINodeStyle.SimpleButtonEndGroup:
                case UINodeStyle.Button:
                    //если есть имя плагина, то создаем элемент меню на основе плагина.
                    if (!String.IsNullOrEmpty(item.Data.PluginName)) {
                        result = new ButtonTool(key);
                    }
                    break;

                case UINodeStyle.PopupMenu:
                case UINodeStyle.PopupMenuEndGroup:
                case UINodeStyle.DropDownButton:

                    //создаем выпадающее меню если только его дочерние элементы содержат имя плагина и видимые
                    if (item.AllChildren.Nodes.Any(node => !string.IsNullOrEmpty(node.Data.PluginName) && (node.Data.Mask & AccessMask.ViewAccessDeny) == 0)) {
                        result = new PopupMenuTool(key);
                    }
                    else {
                        if (!String.IsNullOrEmpty(item.Data.PluginName)) {
                            result = new ButtonTool(key);
                        }
                    }
                    break;

                case UINodeStyle.VerticalSeparator:
                case UINodeStyle.SeparatorWithCaption:
                    result = new LabelTool(key);
                    result.SharedProps.Visible = false;
                    break;
                // The same code built on MAINTOOLBAR and on another toolbar fills different slots
                // of one entry, so both buttons can be reached from that code; a later build on
                // the same kind of toolbar overwrites its slot.
                case UINodeStyle.ToggleButtonTreeDropDown:
              case UINodeStyle.ToggleButton:
                  result = new StateButtonTool(key);
                  string checkedKey = string.IsNullOrEmpty(item.Data.Code) ? gateCode : item.Data.Code;
                  if (!CheckedTools.ContainsKey(checkedKey)) {
                      CheckedTools.Add(checkedKey, new object[3]);
                  }
                  if ((toolbar.Key == "MAINTOOLBAR")) {
                      CheckedTools[checkedKey].SetValue(result, 0);
                  }
                  else {
                      CheckedTools[checkedKey].SetValue(result, 1);
                      CheckedTools[checkedKey].SetValue(item, 2);
                  }
                  break;
                case UINodeStyle.ButtonGroup:
                  result = new StateButtonTool(key);
                    break;
                case UINodeStyle.GroupLabel:
                case UINodeStyle.Label:
                case UINodeStyle.LabelToTheRight:
                    result = new LabelTool(key);
                    break;
                case UINodeStyle.TextBox:
                    result = new TextBoxTool(key);
                    break;
                case UINodeStyle.ComboBox:
                    result = new ComboBoxTool(key);
                    break;
                default:
                    return null;
            }

            // Null here means a button-style node without a plugin name, or a popup with neither a
            // qualifying child nor a plugin.
            if (result == null)
                return null;
            result.SetImage(item.Data.Image);
            result.SharedProps.Caption = item.Data.Name;
            string toolTip = null;
            // In standard mode, a node carrying StandardModeDeny gets the not-supported message as
            // a formatted tooltip under its bold name.
            if ((item.Data.Mask&AccessMask.StandardModeDeny)!=0 && ApplicationContext.Current.IsStandardMode) {
                toolTip = PluginHandler.GetNotSupportStandardModeMessage();
            }
            if (string.IsNullOrEmpty(toolTip)) {
                result.SharedProps.ToolTipText = item.Data.Name;
                result.SharedProps.ToolTipTextFormatted = null;
            }
            else {
                result.SharedProps.ToolTipTextFormatted = string.Format("<b>{0}</b><br/>{1}", item.Data.Name, toolTip.Replace(Environment.NewLine, "<br/>"));
            }

            // Bookmark nodes then override the caption, tooltip and enabled state set above.
            if (item.Data is BookmarkItem) {
              SetBookmarkProperties(result, item);
            }
            // The node is kept in Tag; ClearTools and UpdateBookmarkList read it back to match and
            // rebuild tools.
            result.Tag = item;
            // A hotkey such as "Ctrl+S" loses its plus signs to become "CtrlS" and is parsed
            // case-insensitively as a Shortcut. A text that does not parse is ignored, and the
            // tool has no shortcut.
            if (!string.IsNullOrEmpty(item.Data.HotKey)) {
                try {
                    Enum converted = (Enum)Enum.Parse(typeof(Shortcut), item.Data.HotKey.Replace("+", ""), true);
                    result.SharedProps.Shortcut = (Shortcut)converted;
                }
                catch {}
            }
            // If the manager rejects the tool, it is disposed, the error is shown, and null is
            // returned.
            try {
                utm.Tools.Add(result);
            }
            catch (Exception ex) {
                result.Dispose();
                result = null;
                ErrorHelper.ShowAndLogError("Не удалось добавить элемент меню", ex);
            }
            return result;
        }

        /// <summary>
        /// Rejects a null node, and a node with no code unless it is a NavigatorNode with a gate
        /// code. A node with children is switched to PopupMenu style on the node's own data, unless
        /// it is PopupMenuEndGroup. Its children are then built recursively and placed by key in
        /// this popup, or directly on the NAVIGATOR toolbar.
        /// </summary>
        private static ToolBase CreateToolBase(this ToolbarsManager utm, Toolbar toolbar, INode<INavigationItem> item)
        {
          if (item == null || (string.IsNullOrEmpty(item.Data.Code) && (!(item.Data is NavigatorNode) || string.IsNullOrEmpty(((NavigatorNode) item.Data).GateCode)))) {
              ErrorHelper.ShowAndLogError("Не удалось построить элемент меню", null);
              return null;
          }
            if (item.HasChild && item.Data.NodeStyle != UINodeStyle.PopupMenuEndGroup) {
                item.Data.NodeStyle = UINodeStyle.PopupMenu;
            }

            ToolBase toolek = CreateTool(utm, toolbar, item);
            if (toolek == null || item.DirectChildren.Nodes == null)
                return toolek;
            ToolBase prevTool = null;
            foreach (var node in item.DirectChildren.Nodes) {
                try {
                    // Each child is built, and so registered in the manager, before the skip
                    // below; on MAINTOOLBAR and NAVIGATOR, children that have their own children
                    // exist as shared tools but are not placed.
                    ToolBase tek = CreateToolBase(utm, toolbar, node);
                    //ускорение для панелей инструментов
                    if (toolbar.Key == "MAINTOOLBAR" || toolbar.Key == "NAVIGATOR")
                        if (node.HasChild)
                            continue;

                    //если не удалось создать, идем дальше
                    if (tek == null || string.IsNullOrEmpty(tek.Key))
                        continue;
                    ToolBase subTool = null;
                  //если идет панель инструментов, элементы меню без дочерних элементов добавляем напрямую,
                  if (tek.Visible) {
                    if (toolbar.Key == "NAVIGATOR") {
                      subTool = toolbar.Tools.AddTool(tek.Key);
                    }//иначе создаем выпадающее меню и заполняем его
                    else {
                        subTool = ((PopupMenuTool)toolek).Tools.AddTool(tek.Key);
                    }
                  }
                    // A visible tool that follows an invisible one, such as a hidden separator
                    // label, starts a new group. subTool is null when the child itself is hidden,
                    // which SetFirstInGroup ignores, and prevTool is updated for hidden children
                    // too.
                    if(prevTool!=null && !prevTool.Visible){
                        subTool.SetFirstInGroup();
                    }
                    prevTool = tek;
                }
                catch (Exception ex) {
                    ErrorHelper.ShowAndLogError("Не удалось добавить элемент меню в выпадающее меню", ex);
                }
            }
            return toolek;
        }

        /// <summary>
        /// Fills the MAINMENU bar, marked not customizable: each top-level node is built with its
        /// descendants and placed by key, skipping failures. ToolbarUtils.LoadProfile is then
        /// applied under the toolbar key.
        /// </summary>
        public static void BuildMenu(this ToolbarsManager utm, ITree<INavigationItem> tree)
        {
            if (utm == null || tree == null || tree.DirectChildren == null) {
                ErrorHelper.ShowAndLogError("Не заданы параметры для построения главного меню.", null);
                return;
            }

          Toolbar tb = AddToolbarInternal(utm, "MAINMENU", "Главное меню", true);
            if (tb == null)
                return;
            tb.Tag = ToolbarUtils.CustomizableToolbar.OFF;
            m_group = -1;
            foreach (var node in tree.DirectChildren.Nodes) {
                ToolBase toolek = CreateToolBase(utm, tb, node);
                if (toolek == null) {
                    continue;
                }

                tb.Tools.AddTool(toolek.Key);
            }
          ToolbarUtils.LoadProfile(tb, tb.Key);
        }

        /// <summary>
        /// Fills MAINTOOLBAR, marked customizable, through AddTools, which places only leaf nodes
        /// and flattens groups, then loads the profile under the toolbar key.
        /// </summary>
        public static void BuildToolbar(this ToolbarsManager utm, ITree<INavigationItem> tree)
        {
            if (utm == null || tree == null || tree.DirectChildren == null) {
                ErrorHelper.ShowAndLogError("Не заданы параметры для построения главной панели инструментов.", null);
                return;
            }
            Toolbar tb = AddToolbarInternal(utm, "MAINTOOLBAR", "Главная панель", false);
            if (tb == null)
                return;
            tb.Tag = ToolbarUtils.CustomizableToolbar.ON;
            m_group = -1;
            utm.AddTools(tb, tree.DirectChildren.Nodes);
          ToolbarUtils.LoadProfile(tb, tb.Key);
        }

        /// <summary>
        /// Returns the shared tool even when it is hidden; toolbarTool is set to the placed
        /// instance only when the tool is visible.
        /// </summary>
        public static ToolBase AddToolBase(this ToolbarsManager utm, Toolbar toolbar, INode<INavigationItem> item, out ToolBase toolbarTool)
        {
            toolbarTool = null;
            ToolBase result = CreateToolBase(utm, toolbar, item);
            if (result == null)
                return null;
            if (result.SharedProps.Visible) {
                toolbarTool = toolbar.AddTool(result);
            }
            return result;
        }

        private static void AddTools(this ToolbarsManager utm, Toolbar tb, IEnumerable<INode<INavigationItem>> items)
        {
            foreach (var item in items) {
                // A node with an empty code is skipped together with its whole subtree.
                if (item == null || string.IsNullOrEmpty(item.Data.Code))
                    continue;
                // Only leaves become tools: a group holding leaves a and b contributes a then b,
                // and the group itself gets no tool.
                if (item.DirectChildren.Nodes.Count == 0) {
                    ToolBase toolek = CreateTool(utm, tb, item);
                    if (toolek != null) {
                        tb.AddTool(toolek);
                    }
                }
                else {
                    //добавление вложенных элементов
                    utm.AddTools(tb, item.DirectChildren.Nodes);
                }
            }
        }

        /// <summary>
        /// The overloads chain with defaults: empty code, caption "Панель инструментов", addNewRow
        /// true, setVisibility true.
        /// </summary>
        public static Toolbar AddToolbar(this ToolbarsManager utm, ITree<INavigationItem> tree)
        {
            return utm.AddToolbar(tree, string.Empty);
        }

        public static Toolbar AddToolbar(this ToolbarsManager utm, ITree<INavigationItem> tree, string code)
        {
            return utm.AddToolbar(tree, code, "Панель инструментов");
        }

        public static Toolbar AddToolbar(this ToolbarsManager utm, ITree<INavigationItem> tree, string code, string name)
        {
            return utm.AddToolbar(tree, code, name, true);
        }

        public static Toolbar AddToolbar(this ToolbarsManager utm, ITree<INavigationItem> tree, string code, string name, bool addNewRow)
        {
            return utm.AddToolbar(tree, code, name, addNewRow, true);
        }
        /// <summary>
        /// Builds or reuses the toolbar with this code, marks it not customizable and places each
        /// top-level node built with its descendants. The profile is then loaded, and
        /// ToolbarUtils.UseAccessMask runs over the whole manager.
        /// </summary>
        public static Toolbar AddToolbar(this ToolbarsManager utm, ITree<INavigationItem> tree, string code, string name, bool addNewRow, bool setVisibility)
        {
            if (utm == null || tree == null) {
                ErrorHelper.ShowAndLogError("Не заданы параметры для построения панели инструментов.", null);
                return null;
            }

            Toolbar tb = utm.AddToolbarInternal(code, name, false, addNewRow);
            if (tb == null)
                return null;
            tb.Tag = ToolbarUtils.CustomizableToolbar.OFF;

            m_group = -1;

            ToolBase prevMenuTool = null;

            foreach (var item in tree.DirectChildren.Nodes) {
                ToolBase menuTool;
                var menuItem = utm.AddToolBase(tb, item, out menuTool);
                if (menuItem == null)
                    continue;

                // As in CreateToolBase, a visible tool directly after a hidden one starts a new
                // group; prevMenuTool also tracks hidden items, so the hidden one can be detected.
                if (menuItem.SharedProps.Visible) {
                    if (prevMenuTool != null && !prevMenuTool.SharedProps.Visible) {
                        menuTool.SetFirstInGroup();
                    }
                }
                prevMenuTool = menuItem;
            }
            ToolbarUtils.LoadProfile(tb, tb.Key);
            ToolbarUtils.UseAccessMask(utm);
            return tb;
        }

        #endregion
    }
}
