/*
 * Saves and restores the layout of dock areas, together with the collapsed state of the main
 * explorer bar, in a shared static Profile under DOCK_ plus the caller's key. GetDockAreasSettings
 * turns each dock area that holds panes into a DockAreaSettings entry. SetDockAreasSettings finds
 * each saved entry's area by key and applies its floating location and pinned state. LoadProfile
 * removes a stored entry whose reading or restoring throws, and DockDescription is a separate
 * plain holder of window values.
 */
using System;
using System.Drawing;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoViews.ExplorerBar;
using Allabex.Core.Personalization;


namespace Allabex.Core.MonoViews.Utils
{
    /// <summary>
    /// Supports saving/loading personalization profiles
    /// </summary>
    public static class DockAreasUtils
    {
        static readonly Profile<DockAreasSettings> m_profile = new Profile<DockAreasSettings>();

        public const string KEY_MAIN = "MAIN";

        #region Внутренние методы

        static DockAreasSettings GetDockAreasSettings(this MonoDockAreasCollection dockAreas)
        {
            var dockAreasSettings = new DockAreasSettings();

            // The explorer bar state is captured only when the configuration enables it, and it is
            // saved even when there are no dock areas.
            if (CustomSettings.Config.UseExplorerBar)
            {
                dockAreasSettings.ExplorerBarCollapsed = ExplorerBarManager.MainExplorerBar.CollapsedState;
            }

            // With no dock areas DockAreas stays null, which SetDockAreasSettings checks for.
            if ((dockAreas == null) || (dockAreas.Count == 0)) return dockAreasSettings;

            // The array has one slot per area, but areas with no panes are skipped and leave null
            // slots at the end: areas X, Y (empty) and Z give X, Z, null. The restore skips null
            // slots.
            dockAreasSettings.DockAreas = new DockAreaSettings[dockAreas.Count];
            int  i = 0;
            foreach (MonoDockAreaPane pane in dockAreas)
            {
                if (pane.Panes.Count == 0)
                {
                    continue;
                }
                // The docked location is converted by enum member name, so each value of the
                // control's enum needs a member of the same name in
                // DockAreaSettings.DockedLocation, or Enum.Parse throws.
                var das = new DockAreaSettings
                              {
                                  Key = pane.Key,
                                  FloatingLocation = pane.FloatingLocation,
                                  DockLocation =
                                      (DockAreaSettings.DockedLocation)
                                      Enum.Parse(typeof (DockAreaSettings.DockedLocation), pane.DockedLocation.ToString())
                              };
                dockAreasSettings.DockAreas[i] = das;
                i++;
            }
            return dockAreasSettings;
        }

        /// <summary>
        /// Restores docking areas settings of the window
        /// </summary>
        private static void SetDockAreasSettings(
            this MonoDockAreasCollection dockAreas,
            DockAreasSettings dockAreasSettings)
        {
            if (dockAreas == null) return;
            if (dockAreasSettings == null) return;
            
            if (CustomSettings.Config.UseExplorerBar)
            {
                ExplorerBarManager.MainExplorerBar.CollapsedState = dockAreasSettings.ExplorerBarCollapsed;
            }

            // A saved profile with no dock areas leaves DockAreas null; only the explorer bar state
            // is restored then.
            if (dockAreasSettings.DockAreas == null) return;
            foreach (DockAreaSettings das in dockAreasSettings.DockAreas)
            {
                // Entries whose key has no area in the current collection are ignored, so areas
                // added or removed since saving do not stop the restore.
                if ((das == null) || !dockAreas.Exists(das.Key))
                {
                    continue;
                }

                MonoDockAreaPane pane = dockAreas[das.Key];

                pane.FloatingLocation = das.FloatingLocation;

                pane.Key = das.Key;

                // Each restored area is explicitly pinned or unpinned according to the saved flag.
                if (das.Pinned)
                {
                    pane.Pin();
                }
                else
                {
                    pane.Unpin();
                }
            }
        }

        #endregion

        /// <summary>
        /// Сохраняет настройки областей застыковки в профиль
        /// </summary>
        /// <param name="dockAreas">Область застыковки</param>
        /// <param name="key">Ключ под которым будут сохранены данные</param>
        public static void SaveProfile(this MonoDockAreasCollection dockAreas, string key)
        {
            // LoadProfile uses the same DOCK_ prefix, so the two formats must stay identical.
            m_profile.Add(string.Format("DOCK_{0}", key), dockAreas.GetDockAreasSettings());
        }

        /// <summary>
        /// Загружает настройки областей застыковки из профиля
        /// </summary>
        public static void LoadProfile(this MonoDockAreasCollection dockAreas, string key)
        {
            string lkey = string.Format("DOCK_{0}", key);
            try
            {
                DockAreasSettings settings = m_profile.Get(lkey);
                dockAreas.SetDockAreasSettings(settings);
            }
            catch (Exception)
            {
                // Any exception from reading or applying deletes the stored entry, so the next
                // load starts without it.
                m_profile.Remove(lkey);
            }
        }
    }

    /// <summary>
    /// Plain container for a window's caption, icon, size, location and window state; each property
    /// only reads or writes its backing field.
    /// </summary>
    public class DockDescription
    {
        string m_text;
        Icon m_icon;
        Size m_size;
        Point m_location;
        MonoFormWindowState m_windowState;

        /// <summary>
        /// Заголовок окна
        /// </summary>
        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>
        /// Иконка окна
        /// </summary>
        public Icon Icon
        {
            get { return m_icon; }
            set { m_icon = value; }
        }

        /// <summary>
        /// Размеры окна
        /// </summary>
        public Size Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        /// <summary>
        /// Размещение окна
        /// </summary>
        public Point Location
        {
            get { return m_location; }
            set { m_location = value; }
        }


        /// <summary>
        /// Состояние окна
        /// </summary>
        public MonoFormWindowState WindowState
        {
            get { return m_windowState; }
            set { m_windowState = value; }
        }
    }
}
