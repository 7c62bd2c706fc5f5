/*
 * Lets a user choose a pipe-delimited text file of user accounts, parses it into a DataSet and
 * hands that to a modal import form for the given database. Import drives the whole flow: first
 * the file dialog, then ImportFile, then FormImportUsers, and finally the ImportCompleted event if
 * the form reports that an import took place. ImportFile returns a users table plus an empty
 * errors table, joined to it by login.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Allabex.Core.Logging;
using Allabex.Core.Utils;

namespace Allabex.SqlAdministrator.WinViews
{
    public class ImportUsersView
    {
        /// <summary>
        /// Database name, passed unchanged to the import form.
        /// </summary>
        private readonly string m_dbName;

        /// <summary>
        /// Raised only after the form reports HasImported, so cancelling the dialog or importing
        /// nothing raises no event.
        /// </summary>
        public event EventHandler ImportCompleted;

        public ImportUsersView(string dbName)
        {
            m_dbName = dbName;
        }
        
        public void Import()
        {
            var fileDialog = new OpenFileDialog
                                 {
                                     CheckFileExists = true,
                                     Filter = "Текстовые файлы (*.txt)|*.txt|Все файлы (*.*)|*.*",
                                     FilterIndex = 1,
                                     RestoreDirectory = true
                                 };
            // On cancel, nothing is parsed and no form is shown.
            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                fileDialog.Dispose();
                return;
            }
            var users = ImportFile(fileDialog.FileName);
            fileDialog.Dispose();
            
            var form = new Forms.FormImportUsers(m_dbName, users);
            form.ShowDialog();
            var hasImported = form.HasImported;
            form.Dispose();
            if(hasImported && ImportCompleted != null)
                ImportCompleted(this, EventArgs.Empty);

        }
        
        #region ORDINARY METHODS

        /// <summary>
        /// A read or parse failure is logged and shown to the user. The rows read before the
        /// failure are still returned, so the form can open with a partial or empty table.
        /// </summary>
        private static DataSet ImportFile(string path)
        {
            var ds = new DataSet();
            var table = new DataTable();
            table.Columns.Add("checked", typeof(bool));
            table.Columns.Add("login", typeof(string));
            table.Columns.Add("password", typeof(string));
            table.Columns.Add("role", typeof(int));
            table.Columns.Add("admarm", typeof(int));
            table.Columns.Add("admeod", typeof(int));
            table.Columns.Add("group", typeof(string));
            table.Columns.Add("inn", typeof(string));
            table.Columns.Add("fio", typeof(string));
            table.Columns.Add("dolzn", typeof(string));
            table.Columns.Add("phone", typeof(string));
            table.Columns.Add("note", typeof(string));

            try
            {
                using (TextReader textReader = new StreamReader(path, Encoding.Default))
                {
                    string str;
                    while ((str = textReader.ReadLine()) != null)
                    {
                        str = str.Trim();

                        // Blank lines and lines starting with -- are skipped.
                        if (!string.IsNullOrEmpty(str) && !str.StartsWith("--"))
                        {
                            string[] data = str.Split('|');

                            if (data.Length < 10)
                            {
                                throw new Exception("Неверное число полей");
                            }

                            var row = table.NewRow();
                            // The bool column converts this string, so every imported row starts
                            // checked.
                            row[0] = "true";

                            // Exactly 11 fields switches the mapping below. With 10 fields, or 12
                            // or more, the mapping is one-to-one.
                            var phoneNumberExists = (data.Length == 11);

                            // Normally column i takes data[i-1]. With 11 fields, i jumps from 7 to
                            // 8 and the offset becomes 2, so data[0..5] fill login through group,
                            // data[6..9] fill fio through note, and inn stays empty. With exactly
                            // 10 fields, data[9] lands in phone and the loop breaks at note.
                            for (int i = 1; i <= 11; i++)
                            {
                                if (phoneNumberExists && i == 7)
                                {
                                    i++;
                                }

                                var index = i - ((phoneNumberExists && i > 7) ? 2 : 1);
                                if (index >= data.Length)
                                {
                                    break;
                                }
                                var field = data[index];
                                // The role and admin columns are int, so a value that cannot
                                // convert throws here and stops reading the rest of the file.
                                row[i] = field.Trim();
                            }

                            table.Rows.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("Ошибка импорта пользователей из файла.", ex);
                ChooseBox.Show(string.Format("Ошибка импорта пользователей из файла. \r\n {0}", ex.Message), "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
            }

            ds.Tables.Add(table);
            // The errors table starts empty. The relation below passes false for constraints, so
            // logins in the users table need not be unique.
            var errorsTable = new DataTable();
            errorsTable.Columns.Add("login", typeof(string));
            errorsTable.Columns.Add("errormessage", typeof(string));
            ds.Tables.Add(errorsTable);
            // This relation links errorsTable logins to logins in the users table.
            ds.Relations.Add(null, table.Columns["login"], errorsTable.Columns["login"], false);

            return ds;
        }

        #endregion
    }
}
