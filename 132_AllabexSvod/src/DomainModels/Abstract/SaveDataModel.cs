using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Writes what the screens change straight to the data base (the background handler of the
    /// caller is passed along and may be null).
    /// </summary>
    public static class SaveDataModel
    {
        /// <summary>The property of an option's settings object that holds its value.</summary>
        private const string VALUE_PROPERTY = "CHAR_VALUE";

        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        /// <summary>
        /// Saves the data of <paramref name="identifier"/> through its stored procedure (the data set as XML,
        /// argument xData, with the procedure's integer and string arguments); the caller waits.
        /// </summary>
        public static Allabex.Svod.Utils.Structures.SvodSaveResult SaveData(IBackgroundHandler bgHandler, SaveDataIdentifier identifier, DataSource dataSource)
        {
            return SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2
            {
                EntityID = identifier.EntityID,
                StoredProcedure = identifier.StoredProcedure,
                StoredProcedureIntParams = identifier.StoredProcedureIntParams,
                StoredProcedureStringParams = identifier.StoredProcedureStringParams,
                SaveData = identifier.SaveData
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Synchronises by hand the saved forms of <paramref name="savedForms"/> (LINK_SAVED_FORM, STATUS) with the remote data base of
        /// the profile <paramref name="syncProfileLink"/>; the run <paramref name="guid"/> leaves its progress messages.
        /// </summary>
        public static void StartManualDBSync(IBackgroundHandler bgHandler, DataSource dataSource, DataSet savedForms, int syncProfileLink, Guid guid)
        {
            throw new NotSupportedException("How the saved forms are synchronised with a remote data base is shown in no part.");
        }

        /// <summary>
        /// Keeps a message in the data base's store of errors (dbo.save_exception): its caption
        /// <paramref name="caption"/> and its text <paramref name="text"/>.
        /// </summary>
        public static void SaveException(IBackgroundHandler bgHandler, DataSource dataSource, string caption, string text)
        {
            SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2
            {
                StoredProcedure = "dbo.save_exception",
                StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string> { { "caption", caption }, { "text", text } }
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Writes the protocol of a synchronisation of the organisations with the legal-entity register
        /// (dbo.save_egrul_sync_result; <paramref name="data"/>: its one table of code and result).
        /// </summary>
        public static void SaveEGRULSyncResult(IBackgroundHandler bgHandler, DataSource dataSource, DataSet data)
        {
            SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2 { StoredProcedure = "dbo.save_egrul_sync_result", SaveData = data })
                .GetAwaiter().GetResult();
        }

        /// <summary>
        /// Creates the notices of the reports the schedules ask for that are past their date and
        /// not created (dbo.save_notice_auto, notice_auto.sql), as <see cref="SaveDataProxy.SaveNoticeAutoAsync"/> does.
        /// </summary>
        public static Allabex.Svod.Utils.Structures.SvodSaveResult SaveNoticeAuto(IBackgroundHandler bgHandler, DataSource dataSource)
        {
            return SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2
            {
                EntityID = "SAVE_NOTICE_AUTO",
                StoredProcedure = "dbo.save_notice_auto"
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Writes the protocol of a synchronisation of the organisations with the register of
        /// budget-funded institutions (dbo.save_rubp_sync_result; <paramref name="data"/>: its one table of code and result).
        /// </summary>
        public static void SaveRUBPSyncResult(IBackgroundHandler bgHandler, DataSource dataSource, DataSet data)
        {
            SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2 { StoredProcedure = "dbo.save_rubp_sync_result", SaveData = data })
                .GetAwaiter().GetResult();
        }

        /// <summary>
        /// Writes the records of <paramref name="data"/> as the save schema of <paramref name="entity"/>
        /// lays them out (<paramref name="isUseSafeSession"/>: in a session of its own). The entity's
        /// save schema is shown in no file (see <see cref="Allabex.Svod.Utils.Structures.Dictionary.SvodEntity.CreateSaveDataSet"/>).
        /// </summary>
        public static Allabex.Svod.Utils.Structures.SvodSaveResult SaveEntity(IBackgroundHandler bgHandler, DataSource dataSource, DataSet data,
            Allabex.Svod.Utils.Structures.Dictionary.SvodEntity entity, bool isUseSafeSession = false)
        {
            throw new System.NotSupportedException("Схема сохранения записей сущности не известна.");
        }

        /// <summary>
        /// Stores the numeric option <paramref name="code"/> (dbo.set_val): the user's own value of the user
        /// <paramref name="userLink"/>, the common value when null. With <paramref name="overwrite"/> false a value
        /// the user (or, without a user, the common setting) already has stays as it is.
        /// </summary>
        public static Allabex.Svod.Utils.Structures.SvodSaveResult SaveNumericOption(IBackgroundHandler bgHandler, DataSource dataSource, string code, decimal value, int? userLink, bool overwrite = true)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var cObj = dbAccess.CreateParameter("cObj", code);
            var cProp = dbAccess.CreateParameter("cProp", VALUE_PROPERTY);
            var nUser = dbAccess.CreateParameter("nUser", userLink ?? -1);
            if (!overwrite)
            {
                var existing = dbAccess.ExecuteScalar(arguments.ConnectionSettings, null, null, CommandType.Text,
                    "select count(*) from dbo.sys_obj_settings where obj_code = " + dbAccess.GetParameterPlaceholder(cObj.ParameterName) +
                    " and prop_code = " + dbAccess.GetParameterPlaceholder(cProp.ParameterName) + " and user_id = " + dbAccess.GetParameterPlaceholder(nUser.ParameterName), cObj, cProp, nUser);
                if (System.Convert.ToInt64(existing) > 0)
                    return new Allabex.Svod.Utils.Structures.SvodSaveResult();
            }
            var cValue = dbAccess.CreateParameter("cValue", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            dbAccess.ExecuteNonQuery(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select dbo.set_val(" + dbAccess.GetParameterPlaceholder(cObj.ParameterName) + ", " + dbAccess.GetParameterPlaceholder(cProp.ParameterName) + ", " +
                dbAccess.GetParameterPlaceholder(cValue.ParameterName) + ", " + dbAccess.GetParameterPlaceholder(nUser.ParameterName) + ")", cObj, cProp, cValue, nUser);
            return new Allabex.Svod.Utils.Structures.SvodSaveResult();
        }

        /// <summary>Stores the numeric option <paramref name="code"/> (as <see cref="SaveNumericOption(IBackgroundHandler, DataSource, string, decimal, int?, bool)"/>).</summary>
        public static Allabex.Svod.Utils.Structures.SvodSaveResult SaveNumericOption(DataSource dataSource, string code, decimal value, int? userLink, bool overwrite = true)
        {
            return SaveNumericOption(null, dataSource, code, value, userLink, overwrite);
        }

        /// <summary>
        /// Removes the options the users set themselves, so the common values apply to them again:
        /// of the user <paramref name="userLink"/> (null: of every user) and of the option
        /// <paramref name="code"/> (empty: of every option). The common values stay.
        /// </summary>
        public static void ClearUserOptions(IBackgroundHandler bgHandler, DataSource dataSource, int? userLink, string code)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var parameters = new List<System.Data.Common.DbParameter> { dbAccess.CreateParameter("cProp", VALUE_PROPERTY) };
            var text = "delete from dbo.sys_obj_settings where prop_code = " + dbAccess.GetParameterPlaceholder(parameters[0].ParameterName) + " and user_id <> -1";
            if (userLink.HasValue)
            {
                parameters.Add(dbAccess.CreateParameter("nUser", userLink.Value));
                text += " and user_id = " + dbAccess.GetParameterPlaceholder(parameters[parameters.Count - 1].ParameterName);
            }
            if (!string.IsNullOrEmpty(code))
            {
                parameters.Add(dbAccess.CreateParameter("cObj", code));
                text += " and obj_code = " + dbAccess.GetParameterPlaceholder(parameters[parameters.Count - 1].ParameterName);
            }
            dbAccess.ExecuteNonQuery(arguments.ConnectionSettings, null, null, CommandType.Text, text, parameters.ToArray());
        }

        /// <summary>Removes all the options the user <paramref name="userLink"/> set himself.</summary>
        public static void ClearUserOptions(DataSource dataSource, int userLink)
        {
            ClearUserOptions(null, dataSource, userLink, null);
        }

        /// <summary>Removes all the options each of the users <paramref name="userLinks"/> set himself.</summary>
        public static void ClearUserOptions(DataSource dataSource, List<int> userLinks)
        {
            foreach (var userLink in userLinks.Distinct())
                ClearUserOptions(null, dataSource, userLink, null);
        }

        /// <summary>
        /// Copies into the form <paramref name="destinationFormLink"/> the control-sum rules <paramref name="rules"/> of the form
        /// <paramref name="sourceFormLink"/> (dbo.check_sum_rules_copy, 031 sql/check_sum_rules_copy.sql); no rules (null): nothing is copied.
        /// </summary>
        public static void CopyInsideKSRules(IBackgroundHandler bgHandler, DataSource dataSource, int sourceFormLink, int destinationFormLink, List<int> rules)
        {
            SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2
            {
                StoredProcedure = "dbo.check_sum_rules_copy",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                {
                    { "link_form_source", sourceFormLink },
                    { "link_form_destination", destinationFormLink }
                },
                StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string>
                {
                    { "rules", rules == null ? null : string.Join(",", rules) }
                }
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Merges in the reports the rows <paramref name="links"/> of a universal dictionary into its row <paramref name="linkTo"/>;
        /// the output table of the result is the protocol of the merge (DESCRIPTION).
        /// </summary>
        public static Allabex.Svod.Utils.Structures.SvodSaveResult MergeUnidictRows(IBackgroundHandler bgHandler, DataSource dataSource, List<int> links, int linkTo)
        {
            throw new System.NotSupportedException("How the rows of a universal dictionary are merged in the reports is shown in no part.");
        }

        /// <summary>The scripts (SQL Server and PostgreSQL) that bring the calculation rules of the groups <paramref name="links"/> into another database.</summary>
        public static void GetCalculateRuleExportScript(IBackgroundHandler bgHandler, DataSource dataSource, int[] links, out string msScript, out string pgScript)
        {
            throw new System.NotSupportedException("The form of the export scripts of the calculation rules is not known.");
        }

        /// <summary>The scripts (SQL Server and PostgreSQL) that bring the control sums of MDKS 125 <paramref name="links"/> into another database.</summary>
        public static void GetCheckSumsMDKS125ExportScript(IBackgroundHandler bgHandler, DataSource dataSource, int[] links, out string msScript, out string pgScript)
        {
            throw new System.NotSupportedException("The form of the export scripts of the control sums of MDKS 125 is not known.");
        }

        /// <summary>
        /// Keeps the result of the conversion of the templates of the form <paramref name="linkForm"/> in the run <paramref name="guid"/>
        /// (<paramref name="errorID"/> 0 and no message: converted).
        /// </summary>
        public static void SaveFormConvertTemplateResult(IBackgroundHandler bgHandler, DataSource dataSource, int linkForm, int errorID, string message, System.Guid guid)
        {
            throw new System.NotSupportedException("Where the results of a data conversion are kept is shown in no part.");
        }

        /// <summary>
        /// Sets each of <paramref name="savedForms"/> to its status <see cref="Allabex.Svod.DomainObjects.MetaData.SavedForm.SavedFormStatusLink"/>
        /// (dbo.saved_form_status_save, 031 sql/saved_form_status_save.sql), stopping at the first that fails; the result of the last call.
        /// </summary>
        public static Allabex.Svod.Utils.Structures.SvodSaveResult SaveSavedFormStatuses(IBackgroundHandler bgHandler, DataSource dataSource,
            List<Allabex.Svod.DomainObjects.MetaData.SavedForm> savedForms)
        {
            var result = new Allabex.Svod.Utils.Structures.SvodSaveResult();
            foreach (var savedForm in savedForms)
            {
                result = SaveDataModel2.SaveDataAsync(dataSource, new SaveDataIdentifier2
                {
                    StoredProcedure = "dbo.saved_form_status_save",
                    StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                    {
                        { "v_link_saved_form", savedForm.LinkSavedForm },
                        { "v_link_saved_form_status", savedForm.SavedFormStatusLink }
                    }
                }).GetAwaiter().GetResult();
                if (result.ErrorID != 0)
                    break;
            }
            return result;
        }

        /// <summary>Writes the files of saved forms <paramref name="data"/> (its table tabCellFile). How the files of a saved form are kept is shown in no part.</summary>
        public static Allabex.Svod.Utils.Structures.SvodSaveResult SaveSavedFormFiles(DataSource dataSource, DataSet data)
        {
            throw new System.NotSupportedException("How the files of a saved form are kept is shown in no part.");
        }
    }
}
