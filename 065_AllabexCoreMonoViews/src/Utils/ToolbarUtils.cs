/*
 * Extension helpers for a toolbar manager and its toolbars. They create managers, toolbars and
 * keyed buttons with captions and images, and find tools by key, including inside popup menus.
 * UseAccessMask enables or disables each button from the access mask of the navigation node stored
 * in its Tag. SaveProfile and LoadProfile persist per-toolbar button visibility and dock position
 * under "TOOLBAR_{key}" in one lazily created shared Profile. LoadProfile always ends by applying
 * what it read through SetToolbarSettings, so button visibility is reset even when nothing is
 * stored or the read fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Personalization;
using Allabex.Core.ResourceProvider;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Webservice.Lib;

namespace Allabex.Core.MonoViews.Utils
{
    /// <summary>
    /// Вспомогательные методы для панелей инструментов
    /// </summary>
    public static class ToolbarUtils
    {
        /// <summary>
        /// A value of this type placed in a toolbar's Tag marks it as customizable. ON makes
        /// SetToolbarSettings derive visibility from node access masks, and OFF shows every tool. A
        /// toolbar whose Tag is not this type has its buttons neither saved nor restored.
        /// </summary>
        public enum CustomizableToolbar
        {
            ON = 0,
            OFF = 1,
        };

        /// <summary>
        /// Shared by every save, load and clear call; the ToolbarProfile property creates it on
        /// first use.
        /// </summary>
        private static Profile<ToolbarSettings> m_profile;

        private static Profile<ToolbarSettings> ToolbarProfile
        {
            get { return m_profile ?? (m_profile = new Profile<ToolbarSettings>()); }
        }

        /// <summary>
        /// Unlike SetImage, a null or empty name leaves the current image in place instead of
        /// clearing it, and no "32" suffix is stripped.
        /// </summary>
        public static void SetToolImage(this ToolBase button, string imageName)
        {
            if (!string.IsNullOrEmpty(imageName))
            {
                button.Image = ResourceProvider.ResourceProvider.LoadImage(imageName);
            }
        }

        /// <summary>
        /// Конфигурация панели инструментов
        /// </summary>
        /// <param name="toolbarsManager">CreateToolbarsManager</param>
        public static void Configure(this ToolbarsManager toolbarsManager)
        {
            toolbarsManager.Configure(false);
        }

        /// <summary>
        /// Конфигурация панели инструментов
        /// </summary>
        /// <param name="toolbarsManager">CreateToolbarsManager</param>
        /// <param name="allowCustomizeDialog">Выводить диалог настройки панели из разагих мест, в том числе из контекстного меню</param>
        public static void Configure(this ToolbarsManager toolbarsManager, bool allowCustomizeDialog)
        {
            // Invoking the handler first detaches any earlier subscription, so calling Configure
            // several times leaves a single Disposed handler rather than stacking them.
            toolbarsManager_Disposed(toolbarsManager, EventArgs.Empty);
            toolbarsManager.Disposed += toolbarsManager_Disposed;
        }

        /// <summary>
        /// Конфигурация панели инструментов по ключу
        /// </summary>
        /// <param name="toolbarsManager">CreateToolbarsManager</param>
        /// <param name="caption">Ключ</param>
        public static void Configure(this ToolbarsManager toolbarsManager, string caption)
        {
            Configure(toolbarsManager);
        }

        /// <summary>
        /// Detaches itself when the manager is disposed and doubles as the detach step in
        /// Configure. The sender must be a ToolbarsManager or the cast throws.
        /// </summary>
        private static void toolbarsManager_Disposed(object sender, EventArgs e)
        {
            var toolbarsManager = (ToolbarsManager)sender;
            toolbarsManager.Disposed -= toolbarsManager_Disposed;
        }

        #region Доступ

        /// <summary>
        /// Использовать нижнюю границу доступа
        /// </summary>
        /// <param name="toolbarsManager">CreateToolbarsManager</param>
        public static void UseAccessMask(this ToolbarsManager toolbarsManager)
        {
            // With a null predicate only the mask flags decide, and no final callback is made.
            toolbarsManager.UseAccessMask(null);
        }

        /// <summary>
        /// Использовать нижнюю и верхнюю границу доступа
        /// </summary>
        /// <param name="toolbarsManager">CreateToolbarsManager</param>
        /// <param name="enable">Активна ли кнопка при активном тулбаре или элементе внутри таблицы</param>
        public static void UseAccessMask(this ToolbarsManager toolbarsManager, Predicate<INode<INavigationItem>> enable)
        {
            // Tools whose Tag is not a navigation node are skipped and keep their current Enabled
            // state.
            foreach (ToolBase button in toolbarsManager.Tools)
            {
                INode<INavigationItem> item;
                if (!(button.Tag is INode<INavigationItem>))
                {
                    continue;
                }

                item = (INode<INavigationItem>)button.Tag;

                var disabled = IsButtonDisabled(item, enable);

                // For a popup, the drop-down arrow is disabled when the popup itself counts as
                // disabled or its mask lacks CAN_FIRST. The button is then disabled outright if
                // CAN_MODIFY is set; otherwise it stays enabled if any direct child passes the
                // popup check. Example: no CAN_FIRST, no CAN_MODIFY, and one child with a plugin
                // name and no disabling flags gives an enabled button with a disabled arrow.
                if (button is PopupMenuTool)
                {
                    if (IsPopupButtonDisabled(item, enable) || (item.Data.Mask & AccessMask.CAN_FIRST) == 0)
                    {
                        ((PopupMenuTool)button).DropDownArrowStyle = DropDownArrowStyle.Disabled;

                        if ((item.Data.Mask & AccessMask.CAN_MODIFY) != 0)
                        {
                            button.SharedProps.Enabled = false;
                        }
                        else
                        {
                            // All returns true for an empty child list, so a popup without
                            // children ends up disabled on this branch.
                            var allChildsDisabled = item.DirectChildren.Nodes.All(childItem => IsPopupButtonDisabled(childItem, enable));

                            button.SharedProps.Enabled = !allChildsDisabled;
                        }
                    }
                    else
                    {
                        ((PopupMenuTool)button).DropDownArrowStyle = DropDownArrowStyle.DropDown;
                        button.SharedProps.Enabled = true;
                    }
                }
                else
                {
                    button.SharedProps.Enabled = !disabled;
                }
            }

            // After all tools are processed the predicate is called once more with null, so any
            // predicate passed in must accept a null node.
            if (enable != null)
            {
                enable(null);
            }
        }

        /// <summary>
        /// A mask disables the button when HIDDEN or DISABLED is set, when OFFLINE is set while the
        /// configuration is offline, or when ONLINE is set while caching is off. Because &amp;&amp;
        /// binds tighter than ||, each of the last two flags only counts together with its own
        /// condition.
        /// </summary>
        private static bool IsButtonDisabled(INode<INavigationItem> item, Predicate<INode<INavigationItem>> enable)
        {
            var disabled =
                (item.Data.Mask & AccessMask.HIDDEN) != 0 ||
                (item.Data.Mask & AccessMask.DISABLED) != 0 ||
                (item.Data.Mask & AccessMask.OFFLINE) != 0 && CustomSettings.Config.IsOffline ||
                (item.Data.Mask & AccessMask.ONLINE) != 0 && !CacheHelper.CachingEnabled;

            // Parsed as (disabled || enable == null) ? disabled : !enable(item). The predicate is
            // therefore consulted only when the mask has not already disabled the button, and a
            // false result then disables it. Example: mask clear and predicate false gives true;
            // mask HIDDEN gives true without calling the predicate.
            return disabled || enable == null ? disabled : !enable(item);
        }

        private static bool IsPopupButtonDisabled(INode<INavigationItem> item, Predicate<INode<INavigationItem>> enable)
        {
            // A popup also counts as disabled when its node has no plugin name or carries
            // CAN_MODIFY.
            return (IsButtonDisabled(item, enable) || string.IsNullOrEmpty(item.Data.PluginName)) || (item.Data.Mask & AccessMask.CAN_MODIFY) != 0;
        }

        #endregion Доступ

        #region Прочие методы

        /// <summary>
        /// Получение кнопки из тулбара по ключу
        /// </summary>
        /// <param name="toolbar">Тулбар</param>
        /// <param name="key">Ключ</param>
        /// <returns></returns>
        public static ToolBase GetToolBase(this Toolbar toolbar, string key)
        {
            return toolbar.Tools.GetToolBase(key);
        }

        /// <summary>
        /// Получение кнопки из списка кнопок по ключу
        /// </summary>
        /// <param name="lsTools">Список кнопок</param>
        /// <param name="key">Ключ</param>
        /// <returns></returns>
        public static ToolBase GetToolBase(this List<ToolBase> lsTools, string key)
        {
            // Returns the first tool whose key matches by ordinal, case-sensitive string equality,
            // or null when none does.
            return lsTools.FirstOrDefault(tool => tool.Key == key);
        }

        /// <summary>
        /// Получение кнопки из коллекции кнопок по ключу
        /// </summary>
        /// <param name="tools">Коллекция кнопок</param>
        /// <param name="key">Ключ</param>
        /// <returns></returns>
        public static ToolBase GetToolBase(this ToolsCollectionBase tools, string key)
        {
            // A direct hit at this level is returned first. Otherwise each popup menu at this
            // level is searched recursively, in order, and the lazy query stops at the first
            // match; null comes back when the key is nowhere in the tree.
            if (!tools.Exists(key))
            {
                var popupTools = tools.OfType<PopupMenuTool>().Select(tool => GetToolBase(tool.Tools, key)).Where(t => t != null);
                
                return popupTools.FirstOrDefault();
            }
            
            return tools[key];
        }

        /// <summary>
        /// The dock position comes from the toolbar with the same key in the given manager if one
        /// exists, otherwise from this toolbar. It is converted by name with Enum.Parse, which
        /// throws if the name is not a DockedPosition member.
        /// </summary>
        private static ToolbarSettings GetToolbarSettings(this Toolbar toolbar, ToolbarsManager toolbarsManager)
        {
            var t = toolbar.GetToolbarInParentManager(toolbarsManager);

            var toolbarSettings = new ToolbarSettings
            {
                IconSize = string.Empty,
                DockPosition = (ToolbarSettings.DockedPosition) Enum.Parse(typeof (ToolbarSettings.DockedPosition), t.DockedPosition.ToString())
            };

            if (toolbar.Tag is CustomizableToolbar)
            {
                // The flattened list includes tools nested in popups, so nested buttons get their
                // own saved entry.
                var toolBases = GetTools(toolbar);
                toolbarSettings.Button = new ToolbarSettingsButton2[toolBases.Count];
                var i = 0;
                foreach (var tool in toolBases)
                {
                    // The cast sentinel stays in place when the tool's Tag is not a node, so it
                    // never equals Tree.
                    var NodeStyle = (UINodeStyle)(-1);
                    var toolItem = toolbar.ToolbarsManager.Tools[tool.Key].Tag as INode<INavigationItem>;
                    if (toolItem != null)
                    {
                        NodeStyle = toolItem.Data.NodeStyle;
                    }
                    // Checked is true only for a StateButtonTool whose node style is not Tree. For
                    // example, a plain ButtonTool gives false, and so does a StateButtonTool with
                    // Tree style.
                    toolbarSettings.Button[i++] = new ToolbarSettingsButton2
                    {
                        Key = tool.Key,
                        Checked = !(NodeStyle == UINodeStyle.Tree || !(tool is StateButtonTool)),
                        Visible = tool.SharedProps.Visible
                    };
                }
            }

            return toolbarSettings;
        }

        /// <summary>
        /// Returns a new list holding every tool depth-first, each popup placed before its own
        /// children.
        /// </summary>
        public static List<ToolBase> GetTools(this Toolbar toolbar)
        {
            var lstoolBases = new List<ToolBase>();
            toolbar.Tools.GetTools(lstoolBases);
            return lstoolBases;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, recursing into each popup's Tools
        /// right after adding the popup.
        /// </summary>
        public static void GetTools(this ToolsCollectionBase tools, List<ToolBase> lsTools)
        {
            foreach (var toolBase in tools)
            {
                lsTools.Add(toolBase);

                var popupToolBase = toolBase as PopupMenuTool;
                if (popupToolBase != null)
                    GetTools(popupToolBase.Tools, lsTools);
            }
        }

        /// <summary>
        /// Falls back to the toolbar itself when the manager is null or has no toolbar with this
        /// key.
        /// </summary>
        private static Toolbar GetToolbarInParentManager(this Toolbar toolbar, ToolbarsManager toolbarsManager)
        {
            return toolbarsManager != null && toolbarsManager.Toolbars.Exists(toolbar.Key) ? toolbarsManager.Toolbars[toolbar.Key] : toolbar;
        }

        private static void SetToolbarSettings(this Toolbar toolbar, ToolbarSettings toolbarSettings)
        {
            if (toolbar == null) return;

            // Visibility is reset before saved values apply. With ON, every tool is hidden and
            // then shown again if its node allows it; with OFF, every tool is shown.
            if (toolbar.Tag is CustomizableToolbar)
            {
               var toolBases = GetTools(toolbar);

               foreach (var tool in toolBases)
                {
                    if ((CustomizableToolbar)toolbar.Tag == CustomizableToolbar.ON)
                    {
                        tool.SharedProps.Visible = false;
                        // The node is read from the tool under the key GetKeyBack returns when the
                        // manager has such a tool, otherwise from this tool.
                        var keyBack = toolbar.GetKeyBack(tool.Key);
                        var oldKey = toolbar.ToolbarsManager.Tools.Exists(keyBack) ? toolbar.ToolbarsManager.Tools[keyBack] : tool;
                        if (oldKey.Tag is INode<INavigationItem>)
                        {
                            var data = (INode<INavigationItem>) oldKey.Tag;
                            // Grouped as CAN_FIRST || (outside the common manager's MAINTOOLBAR
                            // and NAVIGATOR && node has a parent). On those two toolbars only
                            // CAN_FIRST shows a button; elsewhere a node with a parent is enough.
                            if ((data.Data.Mask & AccessMask.CAN_FIRST) != 0 || (toolbar.ToolbarsManager != CommonUI.ToolbarsManager || (toolbar.Key != "MAINTOOLBAR" && toolbar.Key != "NAVIGATOR")) && data.HasParent)
                            {
                                tool.SharedProps.Visible = true;
                            }
                        }
                    }
                    else
                    {
                        tool.SharedProps.Visible = true;
                    }
                }

                // Saved Visible flags then override the defaults by key. Null entries and keys no
                // longer on the toolbar are skipped, so a stale profile cannot fail here.
                if (toolbarSettings != null && toolbarSettings.Button != null && toolbarSettings.Button.Length > 0)
                {
                    foreach (var btn in toolbarSettings.Button)
                    {
                        if (btn == null) continue;

                        var tool = toolBases.GetToolBase(btn.Key);
                        if (tool == null) continue;

                        tool.SharedProps.Visible = btn.Visible;
                    }
                }
            }

            #region Сохранение профилей панелей инструментов

            // With no settings (nothing stored or the read failed) only the defaults above stay
            // applied.
            if (toolbarSettings == null) return;

            // Only the common manager's MAINTOOLBAR carries the icon-size setting. The
            // configuration changes only when IconSize parses with Boolean.TryParse, for example
            // "True" or "false".
            if (toolbar.ToolbarsManager == CommonUI.ToolbarsManager && toolbar.Key == "MAINTOOLBAR")
            {
                bool useLargeImages;
                    
                if (Boolean.TryParse(toolbarSettings.IconSize, out useLargeImages))
                {
                    CustomSettings.Config.UseLargeImagesOnToolbar = useLargeImages;
                    try
                    {
                        CustomSettings.Instance.ForceSaveConfiguration();
                    }
                    catch // могут быть запущены два приложения одновременно, и один из них захочет записать конфигурацию
                    {
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Сохранение профиля панели инструментов
        /// </summary>
        /// <param name="toolbar">Панель инструментов</param>
        public static void SaveProfile(this Toolbar toolbar)
        {
            // Uses the toolbar's own key and no manager, so the dock position is read from this
            // toolbar.
            toolbar.SaveProfile(toolbar.Key);
        }

        /// <summary>
        /// Сохранение профиля панели инструментов
        /// </summary>
        /// <param name="toolbar">Панель инструментов</param>
        /// <param name="key">Ключ в словаре</param>
        public static void SaveProfile(this Toolbar toolbar, string key)
        {
            toolbar.SaveProfile(key, null);
        }

        /// <summary>
        /// Removes the raw key as given; SaveProfile and LoadProfile add the "TOOLBAR_" prefix, so
        /// the caller passes the prefixed key to drop what they stored.
        /// </summary>
        public static void ClearProfile(string key)
        {
            ToolbarProfile.Remove(key);
        }

        /// <summary>
        /// Сохранение профиля панели инструментов
        /// </summary>
        /// <param name="toolbar">Панель инструментов</param>
        /// <param name="key">Ключ в словаре</param>
        /// <param name="toolbarsManager"> </param>
        public static void SaveProfile(this Toolbar toolbar, string key, ToolbarsManager toolbarsManager)
        {
            // Settings are built at call time, so they capture the current visibility of every
            // tool, nested ones included.
            ToolbarProfile.Add(string.Format(@"TOOLBAR_{0}", key), toolbar.GetToolbarSettings(toolbarsManager));
        }

        /// <summary>
        /// Загрузка профиля панели инструментов
        /// </summary>
        /// <param name="toolbar">Панель инструментов</param>
        /// <param name="key">Ключ в словаре</param>
        public static void LoadProfile(this Toolbar toolbar, string key)
        {
            var toolbarKey = string.Format(@"TOOLBAR_{0}", key);
            ToolbarSettings ts = null;

            // Errors while reading are logged and the entry is removed so the next load starts
            // clean. They are not rethrown, but errors from SetToolbarSettings in the finally
            // block still propagate.
            try
            {
                ts = ToolbarProfile.Get(toolbarKey);
            }
            catch (Exception exception)
            {
                ErrorHelper.LogError(string.Format("Ошибка при получении профиля панели инструментов [{0}].", toolbarKey), exception);
                ToolbarProfile.Remove(toolbarKey);
            }
            finally
            {
                // Runs on both paths; after a failure ts is null, so the toolbar gets only the
                // mask-based default visibility.
                toolbar.SetToolbarSettings(ts);
            }
        }

        /// <summary>
        /// Удаляет и освобождает все ссылки (возмона утечка памяти - http://www.igvault.com/topic/2292-close-and-reopen-memory-increase-infragistics-win-216-left-over-still-in-winforms/)
        /// </summary>
        /// <param name="toolbarsManager">Панель инструментов</param>
        public static void Dispose2(this ToolbarsManager toolbarsManager)
        {
            // Finds a non-public instance method named Dispose by reflection and invokes it with
            // true; when none is found, nothing happens.
            var disposeMethod = toolbarsManager.GetType().GetMethod(@"Dispose",
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic);

            if (disposeMethod != null)
            {
                disposeMethod.Invoke(toolbarsManager, new object[] { true });
            }
        }

        /// <summary>
        /// A null or empty name clears the image. A trailing "32" is cut off, so "save32" loads
        /// "save".
        /// </summary>
        public static void SetImage(this ToolBase tool, string imageName)
        {
            Image image = null;

            if (!string.IsNullOrEmpty(imageName))
            {
                if (imageName.EndsWith("32"))
                {
                    // Изображение из иконок 32x32 не используется.
                    // Причина - размытость.
                    imageName = imageName.Remove(imageName.Length - 2);
                }
                image = ResourceProvider.ResourceProvider.LoadImage(imageName);
            }

            tool.Image = image;
        }

        /// <summary>
        /// The entity-tool helpers below register buttons with fixed keys (NEW, SAVE, COPY, DELETE,
        /// EXPORT, IMPORT, EXIT), a caption, and an image name resolved through SetImage.
        /// </summary>
        public static ButtonTool CreateNewEntityTool(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar)
        {
            return ultraToolbarsManager.CreateButtonTool("NEW", "Создать...", "new", addToFirstToolbar);
        }

        public static ButtonTool CreateSaveEntityTool(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar)
        {
            return ultraToolbarsManager.CreateButtonTool("SAVE", "Сохранить", "save", addToFirstToolbar);
        }

        public static ButtonTool CreateCopyEntityTool(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar, string entity)
        {
            return ultraToolbarsManager.CreateButtonTool("COPY", "Копировать " + entity, "copy", addToFirstToolbar, true);
        }

        public static ButtonTool CreateCopyEntityTool(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar, string entity, bool disableShortcut)
        {
            return ultraToolbarsManager.CreateButtonTool("COPY", "Копировать " + entity, "copy", addToFirstToolbar, true);
        }

        public static ButtonTool CreateDeleteEntityTool(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar)
        {
            return ultraToolbarsManager.CreateDeleteEntityTool(addToFirstToolbar, null);
        }

        public static ButtonTool CreateDeleteEntityTool(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar, string entity)
        {
            // With a null entity the caption is just "Удалить"; otherwise the entity follows after
            // a single space.
            return ultraToolbarsManager.CreateButtonTool("DELETE", "Удалить" + (entity != null ? " " + entity : string.Empty), "delete", addToFirstToolbar);
        }

        /// <summary>
        /// These fluent setters ignore null and return the same instance, so calls can be chained
        /// after a Create method, as CreateExportTool does.
        /// </summary>
        public static T SetImageAndText<T>(this T toolBase) where T : ToolBase
        {
            if (toolBase != null)
            {
                toolBase.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            }
            return toolBase;
        }

        public static T SetText<T>(this T toolBase) where T : ToolBase
        {
            if (toolBase != null)
            {
                toolBase.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnly;
            }
            return toolBase;
        }

        public static T SetText<T>(this T toolBase, string text) where T : ToolBase
        {
            if (toolBase != null)
            {
                toolBase.SharedProps.Caption = text;
            }

            return toolBase;
        }

        public static T SetToolTipText<T>(this T toolBase, string text) where T : ToolBase
        {
            if (toolBase != null)
            {
                toolBase.SharedProps.ToolTipText = text;
            }

            return toolBase;
        }

        /// <summary>
        /// Registers EXPORT before IMPORT, so they appear in the manager's Tools in that order.
        /// </summary>
        public static void CreateExchangeTools(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar)
        {
            ultraToolbarsManager.CreateExportTool(addToFirstToolbar);
            ultraToolbarsManager.CreateImportTool(addToFirstToolbar);
        }

        public static void CreateExportTool(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar)
        {
            ultraToolbarsManager.CreateButtonTool("EXPORT", "Экспорт", "export", addToFirstToolbar, true).SetImageAndText();
        }

        public static void CreateImportTool(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar)
        {
            ultraToolbarsManager.CreateButtonTool("IMPORT", "Импорт", "import", addToFirstToolbar).SetImageAndText();
        }

        public static void CreateExitTool(this ToolbarsManager ultraToolbarsManager, bool addToFirstToolbar)
        {
            ultraToolbarsManager.CreateButtonTool("EXIT", "Выход", "exit", addToFirstToolbar, true);
        }

        /// <summary>
        /// By default a manager is created with one toolbar keyed "UltraToolbar1".
        /// </summary>
        public static ToolbarsManager CreateToolbarsManager(MonoControl parent)
        {
            return CreateToolbarsManager(parent, true);
        }

        public static ToolbarsManager CreateToolbarsManager(MonoControl parent, bool createToolbars)
        {
            return CreateToolbarsManager(parent, createToolbars, String.Empty);
        }

        public static ToolbarsManager CreateToolbarsManager(MonoControl parent, bool createToolbars, string key)
        {
            var toolbarsManager = new ToolbarsManager();
            if (createToolbars)
            {
                // A null or empty key falls back to "UltraToolbar1".
                var toolbar = new Toolbar(!String.IsNullOrEmpty(key) ? key : "UltraToolbar1");
                toolbarsManager.Toolbars.Add(toolbar);
            }
            return toolbarsManager;
        }

        public static Toolbar CreateToolbar(ToolbarsManager toolbarsManager, string key, int dockedRow, int dockedColumn)
        {
            var toolbar = new Toolbar(key);
            toolbarsManager.Toolbars.Add(toolbar);
            return toolbar;
        }

        /// <summary>
        /// The code becomes the tool key. The caption is set through ToolBase's shared properties,
        /// and the image goes through SetImage, so a "32" suffix is stripped and a null name leaves
        /// no image. The tool is then added to the manager's Tools collection.
        /// </summary>
        public static ButtonTool CreateButtonTool(this ToolbarsManager ultraToolbarsManager, string code, string caption, string image, bool addToFirstToolbar, bool fistInGroup)
        {
            var buttonTool = new ButtonTool(code);
            ((ToolBase)buttonTool).SharedProps.Caption = caption;
            buttonTool.SetImage(image);
            ultraToolbarsManager.Tools.Add(buttonTool);
            return buttonTool;
        }

        public static ButtonTool CreateButtonTool(this ToolbarsManager ultraToolbarsManager, string code, string caption, string image, bool addToFirstToolbar)
        {
            return ultraToolbarsManager.CreateButtonTool(code, caption, image, addToFirstToolbar, false);
        }

        /// <summary>
        /// A null popup or null key array is returned unchanged, and the popup is always returned
        /// for chaining.
        /// </summary>
        public static PopupMenuTool AddTools(this PopupMenuTool popupMenuTool, params string[] tools)
        {
            if (popupMenuTool != null && tools != null)
            {
                foreach (var tool in tools)
                {
                    if (string.IsNullOrEmpty(tool))
                        continue;

                    // A key is added to the popup only when its collection does not already
                    // contain it; empty keys are skipped.
                    if (!popupMenuTool.Tools.Exists(tool))
                        popupMenuTool.Tools.AddTool(tool);
                }
            }
            return popupMenuTool;
        }
        #endregion Прочие методы
    }
}
