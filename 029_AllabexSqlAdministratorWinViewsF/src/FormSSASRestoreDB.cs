/*
 * Dialog that collects an Analysis Services restore request and runs it through a background
 * handler. btOK_Click packs the form's inputs into an object array, RestoringDb unpacks it by
 * position and calls SsasOperationsController.RestoreDB, and one of the two callbacks then
 * re-enables the controls and reports the outcome. On success the restored database name is
 * exposed through NewSSASName and the form closes with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using Allabex.Core.Multithreading;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using Allabex.Core.Utils;
using Allabex.Core.Logging;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
	public partial class FormSSASRestoreDB : Form
	{
		private IBackgroundHandler m_bgHandler;
		/// <summary>
		/// Returned when the child controls are disabled and handed back when they are re-enabled,
		/// so both callbacks rely on btOK_Click having set it first.
		/// </summary>
		private String[] m_skipControls;

		public String NewSSASName { get; private set; }

		public FormSSASRestoreDB(String dbName)
		{
			InitializeComponent();
			tbDatabaseName.Text = dbName;
			// The default backup file name follows the database name, e.g. "Sales" gives
			// "Sales.abf".
			tbFilename.Text     = String.Format("{0}.abf", dbName);
		}

		public FormSSASRestoreDB()
		{
			InitializeComponent();
		}

		private void FormSSASRestoreDB_Load(object sender, EventArgs e)
		{

		}

		private void btOK_Click(object sender, EventArgs e)
		{
			// The array order must match the casts in RestoringDb: name, file, overwrite flag,
			// security flag, security option index, password.
			m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.WinViews, this, 102,
				new BackgroundHelper(new BackgroundCommand(RestoringDb),
					new Object[] { tbDatabaseName.Text, tbFilename.Text, cbOverwrite.Checked, cbSecurity.Checked, cmbbxSecurity.SelectedIndex, tbPassword.Text }),
				new OnCompletedCommand(RestoringDbCompleted), new OnFailedCommand(RestoringDbFailed));
			// With no handler nothing runs, and the form stays enabled.
			if (m_bgHandler == null) return;

			// Устанавливаем признак доступности для дочерних контролов
			m_skipControls = Utils.SetChildsEnabled(this, false);

			// Запускаем обработку
			m_bgHandler.ExecuteOperation("Пожалуйста подождите, восстановление данных...");
		}

		private static Boolean RestoringDb(IBackgroundHandler bghandler, out Object result, params Object[] arguments)
		{
			// Запускаем процесс восстановления базы данных
			result = SsasOperationsController.RestoreDB((String)arguments[0], (String)arguments[1], (Boolean)arguments[2],
				(Boolean)arguments[3], (Int32)arguments[4], (String)arguments[5]);

			return true;
		}

		private void RestoringDbCompleted(Object sender, CompleteState state)
		{
			// Устанавливаем признак доступности для дочерних контролов
			Utils.SetChildsEnabled(this, true, m_skipControls);

			// Получаем результат операции
			var result = (SSASResult)m_bgHandler.Result;
			// A failed restore keeps the form open with the server's error, so the user can change
			// the inputs and retry.
			if (result.Success)
			{
				ChooseBox.Show("Восстановление базы завершено.", "", ChooseBoxButtons.OK, ChooseIcons.Information);
				DialogResult = DialogResult.OK;
				NewSSASName = tbDatabaseName.Text; 
				Close();
			}
			else
			{
				ChooseBox.Show(result.ServerLastError, "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
			}
		}

		private void RestoringDbFailed(Object sender, Exception exception)
		{
			// Устанавливаем признак доступности для дочерних контролов
			Utils.SetChildsEnabled(this, true, m_skipControls);
			Loggers.Main.Error("Ошибка восстановления базы данных. ", exception);
			ChooseBox.Show("Ошибка восстановления базы данных.", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
		}

		private void cbSecurity_CheckedChanged(object sender, EventArgs e)
		{
			cmbbxSecurity.Enabled = cbSecurity.Checked;
		}
	}
}
