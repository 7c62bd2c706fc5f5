/*
 * Exposes audit settings from a DataTable as read-only string properties for a PropertyGrid, and
 * answers whether a setting code is enabled. The constructor copies each row's VALUE into the
 * setting named by its CODE. The table itself is kept so KeyAllowsEnable can read the STATE column
 * later. TryNastr is the only writable setting: TryNastrEditor writes it from its drop-down, and
 * each accepted write raises TryNastrChanged.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using Allabex.SqlAdministrator.Views.Interface;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    /// <summary>
    /// Колеекция настроек аудита.
    /// </summary>
    public class SqlAuditPropertiesView : ApplicationSettingsBase, ILeafProperties, ILeafKeyProvider
    {
        /// <summary>
        /// Табличные данные.
        /// </summary>
        private readonly DataTable m_data;

        /// <summary>
        /// Событие изменения колличества разрешенных попыток входа.
        /// </summary>
        public event EventHandler TryNastrChanged;

        /// <summary>
        /// Инициализиреут объект настроек аудита.
        /// </summary>
        /// <param name="data">Данные настроек аудита.</param>
        public SqlAuditPropertiesView(DataTable data)
        {
            // Kept for KeyAllowsEnable, which filters it by CODE and reads STATE; the property
            // values themselves are copied out below.
            m_data = data;
            // Each row's CODE names the setting and its VALUE text becomes the value, so a row
            // with CODE "JOB" feeds the Job property; a setting with no row keeps the empty
            // default.
            foreach (DataRow row in data.Rows)
                this[row["CODE"].ToString()] = row["VALUE"].ToString();
        }

        /// <summary>
        /// Значение настройки.
        /// </summary>
        [DisplayName("SQLAgent")]
        [Category("Настройки аудита")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string SqlAgent
        {
            get { return (string)this["SQLAGENT"]; }
        }

        /// <summary>
        /// Значение настройки.
        /// </summary>
        [DisplayName("Триггер на вход")]
        [Category("Настройки аудита")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string TrgLogon
        {
            get { return (string)this["TRGLOGON"]; }
        }

        /// <summary>
        /// Значение настройки.
        /// </summary>
        [DisplayName("Таблица сбора событий")]
        [Category("Настройки аудита")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string EventTable
        {
            get { return (string)this["EVENTTABLE"]; }
        }

        /// <summary>
        /// Значение настройки.
        /// </summary>
        [DisplayName("Задача сервера")]
        [Category("Настройки аудита")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string Job
        {
            get { return (string)this["JOB"]; }
        }

        /// <summary>
        /// Значение настройки.
        /// </summary>
        [DisplayName("Объект предупреждения")]
        [Category("Настройки аудита")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string Alert
        {
            get { return (string)this["ALERT"]; }
        }

        /// <summary>
        /// Значение настройки.
        /// </summary>
        [DisplayName("Журнал Windows")]
        [Category("Настройки аудита")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string LogWin
        {
            get { return (string)this["LOGWIN"]; }
        }

        /// <summary>
        /// Значение настройки.
        /// </summary>
        [DisplayName("Общий статус")]
        [Category("Настройки аудита")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        public string AllState
        {
            get { return (string)this["ALLSTATE"]; }
        }

        /// <summary>
        /// Значение настройки.
        /// </summary>
        [DisplayName("Количество неудачных попыток")]
        [Category("Настройки аудита")]
        [ApplicationScopedSetting()]
        [DefaultSettingValue("")]
        [Editor(typeof(TryNastrEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string TryNastr
        {
            get
            {
                // Trimmed on read, so a stored " 5 " is returned as "5" to the grid and to
                // TryNastrEditor.
                return ((string)this["TRYNASTR"]).Trim();
            }
            set
            {
                int res;
                // Text that is not an integer, such as "abc", is dropped with no change and no
                // event.
                if (!int.TryParse(value, out res))
                    return;
                // Stored in normalized form, so "07" is kept as "7"; the event then fires for
                // every accepted value, even one equal to the current count.
                this["TRYNASTR"] = res.ToString();
                if(TryNastrChanged !=null)
                    TryNastrChanged(this, EventArgs.Empty);
            }
        }

        #region ILeafProperties Members

        /// <summary>
        /// Свойства в формате, пригодном для ропертигрида.
        /// </summary>
        [Browsable(false)]
        public object LeafProperties
        {
            // Returns this object itself, so the grid lists the audit settings; Browsable(false)
            // keeps this property out of that list.
            get { return this; }
        }

        #endregion

        #region ILeafKeyProvider Members

        /// <summary>
        /// Определяет, возможность работы с элементом для системы настроек.
        /// </summary>
        /// <param name="key">Тип ключа элемента в Tasks и Audit настройках.</param>
        /// <returns>True - доступно, False - запрещено.</returns>
        public bool KeyAllowsEnable(string key)
        {
            // Single quotes are doubled so a key containing an apostrophe stays a literal in the
            // Select filter, and a null key is searched as an empty code.
            var rows = m_data.Select(string.Format("CODE = '{0}'", (key ?? string.Empty).Replace("'", "''")));
            // A code absent from the table counts as not allowed.
            if (rows.Length == 0)
                return false;
            // Only the first matching row is used: STATE "1" gives true, "0" gives false.
            return int.Parse(rows[0]["STATE"].ToString()) > 0;
        }

        #endregion
    }
}
