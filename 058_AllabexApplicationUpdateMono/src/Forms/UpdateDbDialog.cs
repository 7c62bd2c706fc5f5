/*
 * Lets the user choose whether to update the database, the client part, or both, and reports the
 * choice through Result. The caller sets AppDatabase and UpdateScriptsContainer before the form
 * loads, because the Load handler reads them to fill the labels and to decide whether the database
 * checkbox stays usable. The OK handler then turns the two checkboxes into Result flags and a
 * DialogResult.
 */
using System;
using Allabex.ApplicationUpdate.Mono.DbUpdate;
using Allabex.Core.MonoControls;

namespace Allabex.ApplicationUpdate.Mono.Forms
{
    using Core = global::Allabex.Core;
    /// <summary>
    /// Диалог выбора действия - обновления базы данных и/или клиентской части.
    /// </summary>
    public partial class UpdateDbDialog : MonoForm
    {
        #region Fields

        private AppDbInfo _appDatabase;
        private SqlScriptsContainer _updateScriptsContainer;
        /// <summary>
        /// Keeps its default value unless OK is clicked with at least one checkbox checked.
        /// </summary>
        private UpdateDbDialogResult _result;

        #endregion

        #region Construct/Destruct

        /// <summary>
        /// Конструктор <see cref="UpdateDbDialog"/>.
        /// </summary>
        public UpdateDbDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Значение, описывающее обновлязе базы данных.
        /// </summary>
        public AppDbInfo AppDatabase
        {
            get { return _appDatabase; }
            set { _appDatabase = value; }
        }
        /// <summary>
        /// Скрипты обновления базы данных.
        /// </summary>
        /// <remarks>null, если база данных не доступна.</remarks>
        public SqlScriptsContainer UpdateScriptsContainer
        {
            get { return _updateScriptsContainer; }
            set { _updateScriptsContainer = value; }
        }
        /// <summary>
        /// Результат работы диалога.
        /// </summary>
        public UpdateDbDialogResult Result
        {
            get { return _result; }
            private set { _result = value; }
        }

        #endregion

        #region Handler Events

        private void UpdateDbDialog_Load(object sender, System.EventArgs e)
        {
            // The designer text "БД: {0}" is a template, and the database is put in through its
            // ToString(); a null database shows "не определена" instead.
            lblDbInfo.Text = AppDatabase == null
                                 ? String.Format(lblDbInfo.Text, "не определена")
                                 : String.Format(lblDbInfo.Text, AppDatabase);

            // Falls back to "не определена" when either the database or its version string is
            // missing or empty.
            lblDbVerInfo.Text = AppDatabase == null || String.IsNullOrEmpty(AppDatabase.Version)
                                    ? String.Format(lblDbVerInfo.Text, "не определена")
                                    : String.Format(lblDbVerInfo.Text, AppDatabase.Version);

            // Only a non-null container with zero scripts disables the database option; a null
            // container, which means the database is not available, leaves the checkbox as the
            // designer set it (checked).
            if (UpdateScriptsContainer != null && UpdateScriptsContainer.Scripts.Count == 0)
            {
                chbUpdateDb.Checked = false;
                chbUpdateDb.Enabled = false;
            }
        }

        /// <summary>
        /// The checkboxes become flag values, for example both checked gives UpdateDb |
        /// UpdateClient. With neither checked the dialog answers Cancel and leaves Result
        /// untouched.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (chbUpdateDb.Checked && chbUpdateClient.Checked)
            {
                Result = UpdateDbDialogResult.UpdateDb | UpdateDbDialogResult.UpdateClient;
                DialogResult = Core.MonoControls.MonoDialogResult.OK;
            }
            else if (chbUpdateDb.Checked)
            {
                Result = UpdateDbDialogResult.UpdateDb;
                DialogResult = Core.MonoControls.MonoDialogResult.OK;
            }
            else if (chbUpdateClient.Checked)
            {
                Result = UpdateDbDialogResult.UpdateClient;
                DialogResult = Core.MonoControls.MonoDialogResult.OK;
            }
            else
            {
                DialogResult = Core.MonoControls.MonoDialogResult.Cancel;
            }
        }

        #endregion
    }
}
