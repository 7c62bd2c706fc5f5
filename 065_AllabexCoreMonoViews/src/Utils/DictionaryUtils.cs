/*
 * Remembers which row of a dictionary grid was current and makes it current again later.
 * SaveProfile takes the text of a named key column in the active row and stores it in a shared
 * static Profile under DICTIONARY_ plus the caller's key. LoadProfile reads that entry back, keeps
 * it in LastSettings and activates the first row whose key column holds the same text. A load that
 * throws removes the stored entry.
 */
using System;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.Personalization;

namespace Allabex.Core.MonoViews.Utils
{
    /// <summary>
    /// Supports saving/loading personalization profiles
    /// </summary>
    public static class DictionaryUtils
    {
        /// <summary>
        /// One profile store shared by all grids; entries are told apart only by the key passed in.
        /// </summary>
        static readonly Profile<DictionarySettings> m_profile = new Profile<DictionarySettings>();
        static DictionarySettings m_lastSettings;

        /// <summary>
        /// Данные профиля для последнего открытого справочника.
        /// </summary>
        public static DictionarySettings LastSettings
        {
            // Assigned on every load whose profile read succeeds, even when no row matches; a
            // failed read leaves the previous value.
            get { return m_lastSettings; }
            private set { m_lastSettings = value; }
        }

        private static DictionarySettings GetDictionarySettings(this MonoGridControl grid, string closeCode)
        {
            // Nothing is saved when there is no active row, the active row is not a data row, or
            // no close code is given.
            if ((grid.ActiveRow == null) || !grid.ActiveRow.IsDataRow || String.IsNullOrEmpty(closeCode)) return null;
            var dataRow = grid.ActiveRow.GetDataRow();
            // A missing close-code column yields an empty string rather than null, so the settings
            // are still saved.
            var dictionarySettings = new DictionarySettings
                                         {
                                             CloseCodeValue =
                                                 dataRow.Table.Columns.IndexOf(closeCode.Trim()) >= 0
                                                     ? dataRow[closeCode.Trim()].ToString()
                                                     : String.Empty,
                                         };
            return dictionarySettings;
        }

        private static void SetDictionarySettings(this MonoGridControl grid, DictionarySettings dictionarySettings,
                                                  string closeCode)
        {
            if (grid == null || dictionarySettings == null) return;
            // The column check and the row lookup trim the close code, as saving does.
            if ((grid.Rows.Count == 0 || String.IsNullOrEmpty(closeCode) ||
                 grid.Rows[0].GetDataRow().Table.Columns.IndexOf(closeCode.Trim()) < 0)) return;
            foreach (MonoGridRow r in grid.Rows)
            {
                var row = r.GetDataRow();
                // Values are compared as text and the first match becomes active; with no match
                // the active row is left unchanged.
                if (row[closeCode.Trim()].ToString().Equals(dictionarySettings.CloseCodeValue))
                {
                    grid.ActiveRow = r;
                    return;
                }
            }
        }

        /// <summary>
        /// Сохраняет в профиль ключ текущей строки справочника
        /// </summary>
        /// <param name="grid">Грид</param>
        /// <param name="key">Ключ под которым будут сохранены данные</param>
        /// <param name="closeCode">Ключ справочника</param>
        public static void SaveProfile(this MonoGridControl grid, string key, string closeCode)
        {
            DictionarySettings settings = grid.GetDictionarySettings(closeCode);
            // A null result means there is nothing to save, and the profile is left as it was.
            if (settings!=null)
            {
                m_profile.Add(string.Format("DICTIONARY_{0}", key), grid.GetDictionarySettings(closeCode));
            }
        }

        /// <summary>
        /// Загружает из профиля ключ строки справочника и делает эту строку текущей
        /// </summary>
        public static void LoadProfile(this MonoGridControl grid, string key, string closeCode)
        {
            string lkey = string.Format("DICTIONARY_{0}", key);
            try
            {
                LastSettings = m_profile.Get(lkey);
                grid.SetDictionarySettings(LastSettings, closeCode);
            }
            catch (Exception)
            {
                // Any exception from reading or restoring deletes the entry, so a broken entry is
                // not tried again on the next load.
                m_profile.Remove(lkey);
            }
        }
    }
}
