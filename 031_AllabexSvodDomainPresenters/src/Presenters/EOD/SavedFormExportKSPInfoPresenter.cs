/*
 * Handles the "LOAD_FILE" background operation of a saved-forms list and passes all other
 * operation codes to the base presenter. It takes a DataRow from the operation's Additional
 * dictionary and writes the row's DATA column to a temporary file. The model's Mode picks the
 * format: Windows-1251 text lines for modes 1, 4, 5, 6 and 7, or Base64-decoded bytes for mode 2.
 * The file is then opened with the application associated with it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.Views;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    ///<summary>Представитель списка сохраеннных форм для формирования информации для экспорта KSP</summary>
    public class SavedFormExportKSPInfoPresenter : BaseDictionaryPresenterTemplate<ISavedFormExportKSPInfoView, SavedFormExportKSPInfoModel>
    {
       
        

        #region Переопределенные методы

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode) 
            {
                case "LOAD_FILE":
                    // Additional must be a Dictionary<string, object> holding the key "DataRow".
                    // Otherwise the cast or the key lookup throws.
                    this.LoadFile(((Dictionary<string, object>)args.Additional)["DataRow"] as DataRow);
                    break;
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        #endregion

       

        #region Методы

        /// <summary>
        /// Загрузка содержимого записи блоба и запись в файл
        /// </summary>
        /// <param name="dr"></param>
        private void LoadFile(DataRow dr)
        {
            var l = dr["DATA"].ToString();
            // When the model's data has a "fileName" column, the file goes into the temp folder
            // under that name. Otherwise fileName is null and each mode supplies its own name
            // below.
            var fileName = SimpleModel.Data.Columns.Contains("fileName") ? String.Format(@"{0}{1}", Path.GetTempPath(), dr["fileName"]) : null;
            switch (SimpleModel.Mode) 
            {
                case 1:
                case 4:
                case 5:
                case 6:
                case 7:
                    // GetTempFileName creates an empty file on disk. Appending ".txt" gives a
                    // separate name, so the text goes to a new file.
                    fileName = fileName ?? Path.GetTempFileName() + ".txt";

                    // запись в файл
                    File.WriteAllLines(fileName, l.Split('\n'), Encoding.GetEncoding(1251));
                    break;
                case 2:
                    fileName = fileName ?? Path.GetTempFileName() + ".xls";

                    // запись в файл
                    File.WriteAllBytes(fileName, Convert.FromBase64String(l));
                    break;
            }

            // открываем файл в связанном приложении
            var prInfo = new ProcessStartInfo(fileName)
            {
                ErrorDialog = true
            };
                
            // ErrorDialog makes the shell show its own error dialog when the file cannot be
            // opened.
            Process.Start(prInfo);
        }

        #endregion
    }
}
