/*
 * Lists the configuration profiles held by the shared settings singleton's profile manager in a
 * one-column grid, and lets the user inspect, delete and import them. On load, the toolbar images
 * are set, the DataTable gets its single column and is bound to the grid, and each profile key
 * becomes a row. Activating a row looks that name up in the manager again and shows the profile
 * object in the property grid. Delete and import change the manager first and update the DataTable
 * only when the manager reports success. They then raise HasChanges so the caller can tell that
 * the profiles were altered.
 */
using System;
using System.Data;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using System.IO;
using MonoDialogResult=Allabex.Core.MonoControls.MonoDialogResult;

namespace Allabex.Core.MonoViews.Forms
{
    public partial class FormConfigurationProfileManagement : BaseForm
    {
        /// <summary>
        /// Name of the only DataTable column; grid columns and cells are looked up by the same
        /// string, so all uses must agree.
        /// </summary>
        private const string PROFILE_COLUMN = "profile";

        /// <summary>
        /// Backing rows for profilesGrid; it holds profile names only, while the profile objects
        /// stay in the manager.
        /// </summary>
        private readonly DataTable m_data = new DataTable();

        private bool ot = false;

        /// <summary>
        /// Raised only after a successful delete or import and never reset inside this form.
        /// </summary>
        public bool HasChanges { get => ot; private set => ot = value; }

        public FormConfigurationProfileManagement()
        {
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// The order matters: InitGrid must add the column and bind the grid before
        /// LoadLoginProfiles adds rows to it.
        /// </summary>
        private void FormLoginProfiles_Load(object sender, EventArgs e)
        {
            InitToolbar();
            InitGrid();
            LoadLoginProfiles();
        }

        private void InitToolbar()
        {
            ultraToolbarsManager.Tools["copyTool"].Image = ResourceProvider.ResourceProvider.LoadImage("copy");
            ultraToolbarsManager.Tools["deleteTool"].Image = ResourceProvider.ResourceProvider.LoadImage("delete");
            ultraToolbarsManager.Tools["exportTool"].Image = ResourceProvider.ResourceProvider.LoadImage("export");
            ultraToolbarsManager.Tools["importTool"].Image = ResourceProvider.ResourceProvider.LoadImage("import");
        }

        private void InitGrid()
        {
            m_data.Columns.Add(PROFILE_COLUMN);
            m_data.AcceptChanges();

            GridUtils.ConfigureLite(this.profilesGrid);

            this.profilesGrid.DataSource = m_data;
            // The grid exposes the column only after DataSource is assigned, so the caption and
            // NoEdit are set after binding.
            this.profilesGrid.Columns[PROFILE_COLUMN].Header.Caption = "Имя";
            this.profilesGrid.Columns[PROFILE_COLUMN].CellActivation = MonoActivation.NoEdit;

        }

        private void AddProfileToDataTable(string profileName)
        {
            var row = m_data.NewRow();

            row[PROFILE_COLUMN] = profileName;

            m_data.Rows.Add(row);
        }

        private void LoadLoginProfiles()
        {
            foreach (var profile in CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.Profiles)
            {
                AddProfileToDataTable(profile.Key);
            }
            // Marks the loaded rows as Unchanged, so only rows added later by import appear as
            // Added.
            m_data.AcceptChanges();
        }

        private void profilesGrid_AfterRowActivate(object sender, EventArgs e)
        {
            var profileName = GetProfileName(this.profilesGrid.ActiveRow);

            // An empty name means no data row is active; the property grid then keeps whatever it
            // showed before.
            if (string.IsNullOrEmpty(profileName))
            {
                return;
            }

            this.propertyGrid.SelectedObject = CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.Profiles[profileName];
        }

        /// <summary>
        /// Returns string.Empty rather than null for a missing or non-data row, so every caller
        /// tests a single IsNullOrEmpty condition.
        /// </summary>
        private static string GetProfileName(MonoGridRow row)
        {
            if (row == null || !row.IsDataRow)
            {
                return string.Empty;
            }

            return row.Cells[PROFILE_COLUMN].Text;
        }

        private void deleteProfile()
        {
            var profileName = GetProfileName(this.profilesGrid.ActiveRow);

            if (string.IsNullOrEmpty(profileName))
            {
                return;
            }

            // Any answer other than Yes cancels the deletion.
            if (ChooseBox.Show("Вы действительно хотите удалить выбранный профиль?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Warning) != ChooseBoxDialogResult.Yes)
            {
                return;
            }

            if (!CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.RemoveProfile(profileName))
            {
                ChooseBox.Show("Ошибка удаления профиля", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
            }
            else
            {
                // The property grid is cleared and the grid row of the removed profile is dropped.
                this.propertyGrid.SelectedObject = null;
                // Walks backwards so that RemoveAt does not shift rows that are still to be
                // checked; every row with the name is dropped, including duplicates.
                for (var i = m_data.Rows.Count - 1; i >= 0; i--)
                {
                    if (string.Equals(m_data.Rows[i][PROFILE_COLUMN] as string, profileName))
                    {
                        m_data.Rows.RemoveAt(i);
                    }
                }
                HasChanges = true;
            }
        }

        private void importProfile()
        {
            if (this.openFileDialog.ShowDialog() != MonoDialogResult.OK)
            {
                return;
            }

            // For a path such as C:\x\work.lpf this gives "work"; it is used only for the
            // existing-name check.
            var fileProfileName = Path.GetFileNameWithoutExtension(this.openFileDialog.FileName);

            var overwriteTargetExistedProfile = false;

            if (CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.HasProfileName(fileProfileName))
            {
                // Both No and Cancel abort the import; only Yes allows the overwrite.
                if (ChooseBox.Show("Такой профиль уже существует. Заменить?", "Внимание", ChooseBoxButtons.YesNoCancel, ChooseIcons.Question) != ChooseBoxDialogResult.Yes)
                {
                    return;
                }

                overwriteTargetExistedProfile = true;
            }

            string importedProfileName;
            // On failure, neither the grid nor HasChanges is touched.
            if (!CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.ImportProfile(this.openFileDialog.FileName, overwriteTargetExistedProfile, out importedProfileName))
            {
                ChooseBox.Show("Ошибка импорта профиля", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
                return;
            }

            // The row uses the name the manager returns, not the file name. A row is added only
            // when the grid has none of that name.
            if (!HasProfileRow(importedProfileName))
            {
                AddProfileToDataTable(importedProfileName);
            }
            HasChanges = true;
        }

        private bool HasProfileRow(string profileName)
        {
            foreach (DataRow row in m_data.Rows)
            {
                // Deleted rows are skipped because reading a field of a DataRow in Deleted state
                // throws.
                if (row.RowState != DataRowState.Deleted && string.Equals(row[PROFILE_COLUMN] as string, profileName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reports a duplicate name to the user and returns false; any name the manager does not
        /// already hold passes.
        /// </summary>
        private static bool ValidateNewProfileName(string name)
        {
            if (CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.HasProfileName(name))
            {
                ChooseBox.Show(string.Format("Профиль с именем '{0}' уже существует.", name), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);
                return false;
            }

            return true;
        }

        private void ultraToolbarsManager_ToolClick(object sender, EventArgs e)
        {
        }
    }
}
