using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.Views.UI;
using Infragistics.Win.UltraWinToolbars;

namespace Allabex.Core.WinViews.UIBuilders
{
    /// <summary>
    /// Builds toolbars and menus of a toolbars manager from menu trees (<see cref="ILeaf"/> items,
    /// <see cref="MenuLeaf"/> for commands): each item becomes a tool whose Tag is its leaf; an item
    /// with items becomes a popup menu. In the main menu a click runs the item's plug-in.
    /// </summary>
    public static class UltraToolbarsBuilder
    {
        private const string MAIN_MENU_KEY = "MainMenu";
        private const char KEY_SEPARATOR = '/';
        private static readonly Dictionary<UltraToolbarsManager, ArgumentValueGetter> s_mainMenus = new Dictionary<UltraToolbarsManager, ArgumentValueGetter>();

        /// <summary>
        /// Builds the main menu bar from the menu tree; a click on an item runs its plug-in with the
        /// arguments <paramref name="valueGetter"/> gives.
        /// </summary>
        public static void BuildMainMenu(UltraToolbarsManager manager, ITreeStruct<ILeaf> menu, ArgumentValueGetter valueGetter)
        {
            if (manager.Toolbars.Exists(MAIN_MENU_KEY))
                manager.Toolbars.Remove(manager.Toolbars[MAIN_MENU_KEY]);
            var toolbar = new UltraToolbar(MAIN_MENU_KEY) { IsMainMenuBar = true, Text = "Главное меню" };
            foreach (var leaf in menu.Items)
                toolbar.Tools.Add(CreateTool(manager, null, leaf, null));
            manager.Toolbars.Add(toolbar);

            if (!s_mainMenus.ContainsKey(manager))
                manager.ToolClick += MainMenuToolClick;
            s_mainMenus[manager] = valueGetter;
        }

        /// <summary>
        /// Adds a toolbar of the items of <paramref name="data"/>.
        /// </summary>
        public static void AddToolbar(UltraToolbarsManager manager, ITreeStruct<ILeaf> data, string key, string caption, bool isMainMenuBar)
        {
            var toolbar = new UltraToolbar(key) { Text = caption, IsMainMenuBar = isMainMenuBar };
            foreach (var leaf in data.Items)
                toolbar.Tools.Add(CreateTool(manager, key, leaf, null));
            manager.Toolbars.Add(toolbar);
        }

        /// <summary>
        /// Replaces the items of the menu <paramref name="key"/> with the items of <paramref name="item"/>
        /// that pass <paramref name="filter"/>; the menu takes the item's name as its caption.
        /// </summary>
        public static void ReplaceMenuItem(object toolbarsManager, string key, ILeaf item, FilterMenu<ILeaf> filter)
        {
            var manager = (UltraToolbarsManager)toolbarsManager;
            if (!manager.Tools.Exists(key))
                return;
            var popup = manager.Tools[key] as PopupMenuTool;
            if (popup == null)
                return;
            RemoveChildTools(manager, key);
            popup.SharedProps.Caption = item.Name;
            popup.Tag = item;
            var tools = new List<ToolBase>();
            foreach (var leaf in item.Items)
                if (filter == null || filter(leaf))
                    tools.Add(CreateTool(manager, key, leaf, filter));
            popup.Tools.Clear();
            popup.Tools.AddRange(tools.ToArray());
        }

        /// <summary>
        /// Shows or hides the tool <paramref name="key"/>.
        /// </summary>
        public static void SetItemVisibility(object toolbarsManager, string key, bool visible)
        {
            var manager = (UltraToolbarsManager)toolbarsManager;
            if (manager.Tools.Exists(key))
                manager.Tools[key].SharedProps.Visible = visible;
        }

        /// <summary>
        /// Makes the tool of a leaf: registered in the manager (the root tool, keyed under its parent)
        /// and returned as the instance to place.
        /// </summary>
        private static ToolBase CreateTool(UltraToolbarsManager manager, string parentKey, ILeaf leaf, FilterMenu<ILeaf> filter)
        {
            var key = parentKey == null ? leaf.Name : parentKey + KEY_SEPARATOR + leaf.Name;
            if (manager.Tools.Exists(key))
                manager.Tools.Remove(manager.Tools[key]);
            var menuLeaf = leaf as MenuLeaf;
            ToolBase tool;
            if (leaf.Items.Count > 0 || (menuLeaf != null && string.IsNullOrEmpty(menuLeaf.PluginName)))
            {
                var popup = new PopupMenuTool(key);
                manager.Tools.Add(popup);
                var children = new List<ToolBase>();
                foreach (var child in leaf.Items)
                    if (filter == null || filter(child))
                        children.Add(CreateTool(manager, key, child, filter));
                popup.Tools.AddRange(children.ToArray());
                tool = popup;
            }
            else
            {
                tool = new ButtonTool(key);
                manager.Tools.Add(tool);
            }
            tool.SharedProps.Caption = string.IsNullOrEmpty(leaf.Caption) ? leaf.Name : leaf.Caption;
            tool.Tag = leaf;
            if (menuLeaf != null && menuLeaf.Shortcut != 0)
                tool.SharedProps.Shortcut = (System.Windows.Forms.Shortcut)menuLeaf.Shortcut;

            var instance = new ButtonTool(key);
            ToolBase placed = tool is PopupMenuTool ? new PopupMenuTool(key) : instance;
            placed.InstanceProps.IsFirstInGroup = menuLeaf != null && menuLeaf.BeginGroup;
            return placed;
        }

        private static void RemoveChildTools(UltraToolbarsManager manager, string key)
        {
            var prefix = key + KEY_SEPARATOR;
            var children = new List<ToolBase>();
            foreach (var tool in manager.Tools)
                if (tool.Key.StartsWith(prefix, StringComparison.Ordinal))
                    children.Add(tool);
            foreach (var tool in children)
                manager.Tools.Remove(tool);
        }

        private static void MainMenuToolClick(object sender, ToolClickEventArgs e)
        {
            var manager = (UltraToolbarsManager)sender;
            if (!manager.Tools.Exists(e.Tool.Key))
                return;
            var leaf = manager.Tools[e.Tool.Key].Tag as MenuLeaf;
            if (leaf == null || string.IsNullOrEmpty(leaf.PluginName))
                return;
            try
            {
                PluginHandler.Execute(leaf.PluginName, s_mainMenus[manager], null);
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowError(string.IsNullOrEmpty(leaf.Caption) ? leaf.Name : leaf.Caption, ex);
            }
        }
    }
}
