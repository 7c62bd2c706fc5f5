/*
 * Exports the base user profile of the selected node's database as an SQL script. It reads the
 * profile rows and asks for a target .sql file. It then builds a script that deletes the rows
 * whose USERS is null and reinserts each row, and writes it to disk. It returns true only when the
 * file is written, and false on missing data, a cancelled dialog or a row read error.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using Allabex.Core;
using Allabex.Core.Logging;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;


namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class ProfileExportBase : Plugin
    {
        /// <summary>
        /// First line of every exported script, marking the file as a base profile export.
        /// </summary>
        public const string ProfileMark = "-- ### ВЫГРУЗКА БАЗОВОГО ПРОФИЛЯ ### --";

		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
			if (argumentsList.Count != 1)
				throw new Exception("Неверное число аргументов вызова");
		}

        protected override object InternalExec(ArrayList argumentsList)
        {
            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            object selectedNode = navigatorController.GetSelectedNode();
            string dbName = navigatorController.GetNodeDB(selectedNode);

            DataTable dataTable = DBServerOperationsController.ProfileGetBase(dbName);
            // A null table and an empty one are treated alike, so no file dialog appears when
            // there is nothing to export.
            if(dataTable == null || dataTable.Rows.Count == 0)
            {
                ChooseBox.Show("Базовый профиль отсутствует. Выгрузка не возможна.", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                return false;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.AddExtension = true;
            saveFileDialog.Filter = "SQL-скрипты (*.sql)|*.sql";
            saveFileDialog.Title = "Укажите имя файла для сохранения базового профиля";
            saveFileDialog.DefaultExt = "sql";
            // Any result other than OK, including Cancel, aborts before the script is built.
            if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }

            var txt = new StringBuilder();
            txt.AppendLine(ProfileMark);

            txt.AppendLine("-- удаление базового профиля");
            txt.AppendLine("DELETE FROM dbo.[S_USERS_PROFILE] WHERE [USERS] is null");

            txt.AppendLine("-- вставка данных");
            foreach (DataRow row in dataTable.Rows)
            {
                // A failure on any row, such as a missing column or DATA that is not a byte array,
                // aborts the whole export before anything is written.
                try
                {
                    var data = row["DATA"];
                    // CODE has its single quotes doubled for the SQL literal. DATA is written as a
                    // hex binary literal, or NULL when it is null.
                    txt.AppendLine(string.Format("INSERT dbo.[S_USERS_PROFILE] ([CODE], [TYPE], [USERS], [DATA]) VALUES ('{0}', NULL, NULL, {1})", row["CODE"].ToString().Replace("'", "''"), data == DBNull.Value ? "NULL" : getStringFromImage((byte[])data)));
                }
                catch (Exception)
                {
                    ChooseBox.Show("Ошибка чтения данных базового профиля. Выгрузка не возможна.", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                    return false;
                }
            }

            // Passing false replaces any existing file content, and the text is written with code
            // page 1251 encoding.
            using (var sw = new StreamWriter(saveFileDialog.FileName, false, Encoding.GetEncoding(1251)))
            {
                sw.Write(txt.ToString());
            }
            return true;
        }

        /// <summary>
        /// Builds a hex binary literal from "0x" followed by two lowercase hex digits per byte. For
        /// example, bytes 0x0A and 0xFF become 0x0aff, and an empty array yields just 0x.
        /// </summary>
        private string getStringFromImage(byte[] image)
        {
            var result = new StringBuilder("0x");
            foreach (byte b in image)
            {
                result.Append(b.ToString("x2"));
            }
            return result.ToString();
        }
    }
}
