/*
 * Shows a dialog listing budget accounts for one database in a grid whose first column is a
 * checkbox. On Load it disables child controls and fetches the list through a background handler.
 * On success it binds the grid, lays out columns and prechecks rows whose ids were passed in. On
 * failure it re-enables the controls, then logs and shows the error. After the dialog closes,
 * callers read SelectedRows, which turns rows into column-key-to-value tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.WinViews.Forms {
    public partial class FormBAccounts : Form {
        /// <summary>
        /// Column key passed to GridUtils.GetCheckedRows when building SelectedRows.
        /// </summary>
        private const string CHECKED_KEY = "CHECKED";
        private readonly string m_databaseName;
        /// <summary>
        /// Ids to precheck; null when the one-argument constructor is used, which skips
        /// prechecking.
        /// </summary>
        private readonly List<int> m_checkedGroups;
        private IBackgroundHandler m_bgHandler;
        /// <summary>
        /// Controls reported by SetChildsEnabled while disabling; passed back when re-enabling so
        /// they keep their state.
        /// </summary>
        private string[] m_skipControls;
        public Hashtable[] SelectedRows {
            get {
                return GetSelectedProps();
            }
        }
        public FormBAccounts(String databaseName) {
            m_databaseName = databaseName;
            InitializeComponent();
            FormBAccountsConstructor();
        }

        public FormBAccounts(String databaseName, List<int> checkedAccounts) {
            m_databaseName = databaseName;
            m_checkedGroups = checkedAccounts;
            InitializeComponent();
            FormBAccountsConstructor();
        }

        /// <summary>
        /// Runs after InitializeComponent, because the grid must exist before it is configured.
        /// </summary>
        private void FormBAccountsConstructor() {
            GridUtils.ConfigureLite(ugDictionary);
        }

        private void FormBAccounts_Load(object sender, EventArgs e) {
            Text = "Счета бюджетов";
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.NoModalNoCloseBox, this, 108, new BackgroundHelper(GettingBAccounts),
                OnCompleteState, OnFailedHandler);
            // With no handler, nothing loads and the controls are never disabled.
            if (m_bgHandler == null) return;
            m_skipControls = Utils.SetChildsEnabled(this, false);
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
        }

        private bool GettingBAccounts(IBackgroundHandler bghandler, out object result, params object[] arguments) {
            result = DBServerOperationsController.GetBAccountsList(m_databaseName);
            return true;
        }

        /// <summary>
        /// Columns are addressed by position, so the fetched result must have at least 14 columns
        /// in this order. Only columns 0 (checkbox, width 20), 4 (80) and 7 (400) stay visible.
        /// </summary>
        private void OnCompleteState(object sender, CompleteState state) {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            ugDictionary.DisplayLayout.GroupByBox.Hidden = true;
            ugDictionary.DataSource = m_bgHandler.Result;
            ugDictionary.DisplayLayout.Bands[0].Columns[0].Width = 20;
            ugDictionary.DisplayLayout.Bands[0].Columns[1].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[2].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[3].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[4].Width = 80;
            ugDictionary.DisplayLayout.Bands[0].Columns[5].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[6].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[7].Width = 400;
            ugDictionary.DisplayLayout.Bands[0].Columns[8].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[9].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[10].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[11].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[12].Hidden = true;
            ugDictionary.DisplayLayout.Bands[0].Columns[13].Hidden = true;

            ugDictionary.DisplayLayout.Bands[0].Columns[0].Style = ColumnStyle.CheckBox;
            // Every column is made read-only first; column 0 is then re-enabled, so only the
            // checkbox can be edited. Swapping the two steps would lock the checkbox too.
            foreach (var column in ugDictionary.DisplayLayout.Bands[0].Columns) {
                column.CellActivation = Activation.NoEdit;
            }
            ugDictionary.DisplayLayout.Bands[0].Columns[0].CellActivation = Activation.AllowEdit;
            if (m_checkedGroups != null) {
                foreach (UltraGridRow row in ugDictionary.Rows) {
                    try {
                        // Column 3 holds the id matched against m_checkedGroups. A row whose value
                        // is not an int throws on the cast, the exception is swallowed, and the
                        // row stays unchecked.
                        var groupId = (int) row.Cells[3].Value;
                        if (m_checkedGroups.Contains(groupId)) {
                            row.Cells[0].Value = 1;
                        }
                    } catch (Exception) {
                        
                    }
                    
                }
                // Commits the checkbox values written above to the data source.
                ugDictionary.UpdateData();
            }
        }
        
        private void OnFailedHandler(object sender, Exception exception) {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            Loggers.Main.Error("Ошибка получения списка счетов бюджета. ", exception);
            ChooseBox.Show("Ошибка получения списка счетов бюджета. ", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
        }

        /// <summary>
        /// Includes hidden columns, so each table holds all band-0 fields keyed by column key.
        /// </summary>
        private Hashtable GetRowProps(UltraGridRow row) {
            Hashtable hashtable = new Hashtable();
            foreach (UltraGridColumn column in ugDictionary.DisplayLayout.Bands[0].Columns) {
                hashtable.Add(column.Key, row.Cells[column.Key].Value);
            }
            return hashtable;
        }

        /// <summary>
        /// Checked rows win. With none checked and an active row, this returns a one-element array;
        /// with neither, it returns an empty array.
        /// </summary>
        private Hashtable[] GetSelectedProps() {
            var rows = GridUtils.GetCheckedRows(ugDictionary, CHECKED_KEY);
            if (rows.Count > 0) {
                var selectedRows = new List<Hashtable>();
                foreach (var ultraGridRow in rows) {
                    selectedRows.Add(GetRowProps(ultraGridRow));
                }
                return selectedRows.ToArray();
            }
            return ugDictionary.ActiveRow == null ? new Hashtable[0] : new[] {GetRowProps(ugDictionary.ActiveRow)};
        }

        private void FormUserGroups_HelpButtonClicked(object sender, CancelEventArgs e) {
            HelpManager.ShowHelp(this);
        }

        private void FormUserGroups_HelpRequested(object sender, HelpEventArgs hlpevent) {
            HelpManager.ShowHelp(this);
        }
    }
}
