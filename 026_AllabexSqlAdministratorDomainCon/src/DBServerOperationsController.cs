/*
 * Exposes SQL Server administration operations as static calls: databases, backups, maintenance,
 * users and groups, profiles, jobs, and report and messaging servers. Every call follows one path:
 * it packs the caller's values with CommandArgumentsBuilder.Create, binds a method of a newly
 * created SqlAdminSqlServerHelper into a DomainCommand<T>, and runs it through
 * DomainProxy<T>.ExecuteCommand. The class declares no fields, so calls share no state here, and
 * no method requires another to run first. Results requested as object are unboxed or cast to the
 * declared return type, so the helper's runtime result type must match exactly. CheckSysAdmin
 * alone supplies its own SQL text and reads a value out of the returned data.
 */
using System.Collections.Generic;
using Allabex.Core.ServiceHelper;
using Allabex.SqlAdministrator.DomainObjects;
using System.Data;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects;
using System.Collections;

namespace Allabex.SqlAdministrator.DomainControllers
{
    /// <summary>
    /// Holds no fields and is used only through static methods. Each method creates its own helper
    /// instance, so concurrent calls share nothing at this level. Adding an operation means
    /// repeating the same three-part pattern: build the arguments, wrap the helper method, and
    /// execute it through the proxy.
    /// </summary>
    public class DBServerOperationsController
    {
        public static void TestConnection()
        {
            // Unlike the other parameterless operations, which call Create() with no values, this
            // one passes the configured connection string from Configuration.SQLAdminSettings as
            // its only argument.
            var args = CommandArgumentsBuilder.Create(Configuration.SQLAdminSettings.ConnectionString);
            // The value ExecuteCommand returns is discarded, so this method reports nothing back.
            // Any failure can reach the caller only as an exception raised during the call.
            DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().TestConnection), args);            
        }

        public static bool CheckSysAdmin()
        {
            // Targets the master database with a literal query. is_srvrolemember yields 1 for a
            // member of the sysadmin role and 0 for a non-member, and multiplying by 1 keeps the
            // result an int.
            var args = CommandArgumentsBuilder.Create("master", "select is_srvrolemember('sysadmin')*1");
            var ds = DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().GetDataSet), args);
            // Reads column 0 of row 0 of table 0. The unboxing cast needs a boxed int, so a DBNull
            // value or an empty result throws instead of returning false. For example, a cell
            // holding 1 gives true and a cell holding 0 gives false.
            return (int)ds.Tables[0].Rows[0][0] == 1 ;
        }

        public static string GetServerInfo()
        {
            // An empty argument set is passed. The helper's result is already typed as string, so
            // it is returned without a cast.
            var args = CommandArgumentsBuilder.Create();

            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().GetServerInfo), args);
        }

        public static bool CreateDatabase(string dbName, string dbPath)
        {
            // Name and path are placed in this order. Neither is checked for null or emptiness
            // here.
            var args = CommandArgumentsBuilder.Create(dbName, dbPath);
            // The command runs as DomainCommand<object>, and its result is unboxed to bool. A null
            // result throws NullReferenceException, and any boxed type other than bool throws
            // InvalidCastException. Every other bool-returning method in this class follows the
            // same rule.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().CreateDatabase), args);            
        }

        public static DataTable GetDataBaseProcessesInfo(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The DataTable comes back typed, so nothing is cast. A null from the helper reaches
            // the caller as null.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetDataBaseProcessesInfo), args);

        }

        public static bool KillProcess(string pid)
        {
            // The process id travels as a string, with no parsing or validation here. A
            // non-numeric value reaches the helper unchanged.
            var args = CommandArgumentsBuilder.Create(pid);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().KillProcess), args);            
        }

        public static string GetConnectionNumber(string fName)
        {
            var args = CommandArgumentsBuilder.Create(fName);
            // fName is forwarded as the single argument, and the string result is returned without
            // conversion.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().GetConnectionNumber), args);
        }

        public static DataTable GetBackUpFileInfo(string path)
        {
            var args = CommandArgumentsBuilder.Create(path);
            // The path is forwarded unchecked. Whether it exists or is readable is not tested
            // before the helper runs.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetBackUpFileInfo), args);
        }

        public static DataTable RestoreDataBase(string dbName, string path, Hashtable files, int timeout)
        {
            // files is added as one Hashtable argument, not expanded into entries, with the
            // timeout after it in fourth position. Nothing here inspects the table's keys or
            // values or bounds the timeout, so zero or negative values pass through unchanged.
            var args = CommandArgumentsBuilder.Create(dbName, path, files, timeout);
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().RestoreDataBase), args);
        }

        public static DataSet GetDatabaseBackups(string dbName, string show, int number)
        {
            // All three values, including show and number, are placed in signature order and
            // forwarded without checks.
            var args = CommandArgumentsBuilder.Create(dbName, show, number);
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().GetDatabaseBackups), args);
        }

        public static DataTable GetDefaultBackupsSettings()
        {
            var args = CommandArgumentsBuilder.Create();
            // No arguments are passed. The returned table is handed back as is.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetDefaultBackupsSettings), args);
        }

        public static DataSet MdfInfo(string path)
        {
            var args = CommandArgumentsBuilder.Create(path);
            // The path is forwarded as the only argument. The DataSet may hold several tables, and
            // their layout is set by the helper.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().MdfInfo), args);
        }

        public static string AttachDataBase(string dbName, string dbOwner, Hashtable files)
        {
            var args = CommandArgumentsBuilder.Create(dbName, dbOwner, files);
            // The owner and the files table follow the database name. As in RestoreDataBase, the
            // Hashtable is passed as one value, and its contents are not examined here.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().AttachDataBase), args);
        }

        public static DataSet GetSysAdmins()
        {
            var args = CommandArgumentsBuilder.Create();
            // Parameterless lookup. The DataSet result is returned without any cast.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().GetSysAdmins), args);
        }

        public static bool DeleteDataBase(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The bool comes from unboxing the object result, so the helper must return a boxed
            // bool and never null.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().DeleteDataBase), args);            
        }

        public static bool IfExistsDataBase(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Same unboxing rule as the other bool operations. A null result throws rather than
            // reading as false.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().IfExistsDataBase), args);            
        }

        public static bool RenameDataBase(string oldBbName, string newDbName)
        {
            // The old name is placed first and the new name second. The helper receives them in
            // that order, so swapping the arguments here would swap their roles.
            var args = CommandArgumentsBuilder.Create(oldBbName, newDbName);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().RenameDataBase), args);
        }

        public static bool DetachDataBase(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Forwards only the database name. The bool result is produced by unboxing.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().DetachDataBase), args);

        }

        public static DataSet BackUpDataBaseShow(string dbName, string show, int number)
        {
            var args = CommandArgumentsBuilder.Create(dbName, number);
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().BackUpDataBaseShow), args);
        }

        public static bool BackUpDataBase(string dbName, string path)
        {
            // Name then path, both unvalidated. The unboxed result is the only success signal
            // returned.
            var args = CommandArgumentsBuilder.Create(dbName, path);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().BackUpDataBase), args);
        }

        public static DataTable CreateTestDataBase(string dbName, string mode)
        {
            var args = CommandArgumentsBuilder.Create(dbName, mode);
            // mode is forwarded as free text, and no set of allowed values is enforced here.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().CreateTestDataBase), args);
        }

        public static DataTable DeleteFile(string path)
        {
            var args = CommandArgumentsBuilder.Create(path);
            // The path is forwarded as the single argument. The result is a DataTable rather than
            // a flag, and it is returned uncast.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().DeleteFile), args);
        }

        #region MAINTENANCE

        public static InfoResult CheckDataBase(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // InfoResult comes back typed from the helper, so no conversion happens in this
            // method.
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().CheckDataBase), args);
        }

        public static DataTable GetDataBaseTable(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The database name is the only argument. The returned table is passed straight
            // through.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetDataBaseTable), args);
        }

        public static InfoResult CheckDataBaseTable(string dbName, List<string> tableNames)
        {
            // tableNames is added as a single List<string> argument. An empty or null list is
            // forwarded as is, without any check here.
            var args = CommandArgumentsBuilder.Create(dbName, tableNames);
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().CheckDataBaseTable), args);
        }

        public static bool ChangeDbSingleUserMode(string dbName, bool mode)
        {
            // mode is boxed as a bool inside the argument set, and the result is unboxed to bool
            // with the usual null and type rules.
            var args = CommandArgumentsBuilder.Create(dbName, mode);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ChangeDbSingleUserMode), args);            
        }

        public static InfoResult RepairDataBase(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Runs the helper's repair for the whole database and returns its InfoResult
            // unchanged.
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().RepairDataBase), args);
        }

        public static InfoResult RepairDataBaseTable(string dbName, List<string> tableNames)
        {
            var args = CommandArgumentsBuilder.Create(dbName, tableNames);
            // Same argument shape as CheckDataBaseTable: the name plus one list value. This lets a
            // caller reuse a table selection between checking and repairing.
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().RepairDataBaseTable), args);
        }

        public static bool TruncationDataBase(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The unboxed bool is the only outcome reported. The helper must return a boxed bool.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().TruncationDataBase), args);
        }

        public static bool ReIndexationTable(string dbName, string tableName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, tableName);
            // Both the database and table names are strings, passed in that order with no quoting
            // or validation here.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ReIndexationTable), args);
        }

        public static DataSet IndexDefragmentation(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The DataSet returned by the helper is passed to the caller without any cast.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().IndexDefragmentation), args);
        }

        public static InfoResult RestoreSingleUser(string dbName, string userName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, userName);
            // Database name first, then user name. The helper's InfoResult is returned typed.
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().RestoreSingleUser), args);
        }

        public static InfoResult RestoreUsers(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Unlike RestoreSingleUser, only the database name is passed.
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().RestoreUsers), args);
        }

        #endregion

        #region USERADMINISTRATION

        public static bool UsingProfiles(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Unboxed to bool, so a null or non-bool helper result throws.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().UsingProfiles), args);
        }

        public static int GetUserProfileMask(string dbName, object userName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, userName);
            // Unboxes to int, which works only when the helper returns a boxed int. A boxed long
            // throws InvalidCastException even if the value would fit, and null throws
            // NullReferenceException. SetUserProfileMask takes masks as long, so a mask read here
            // widens implicitly when written back.
            return (int)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().GetUserProfileMask), args);
        }

        public static DataTable GetUsersGroups(string dbName, string storedProc, object userName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, storedProc, userName);
            // storedProc is forwarded as a plain string between the database name and the user.
            // userName is typed object, so the caller may pass a name or any other value.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetUsersGroups), args);
        }

        public static DataTable GetAuditGroups(string dbName, object userName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, userName);
            // userName is object-typed and goes into the argument set as given.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetAuditGroups), args);
        }

        public static DataTable GetUserComplexes(string dbName, object userName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, userName);
            // Same two-argument shape as GetAuditGroups, with userName typed object. The returned
            // table is passed straight through.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetUserComplexes), args);
        }

        public static DataTable GetGroupList(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The database name is the only input, and the table is returned uncast.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetGroupList), args);
        }


        public static string AddNewUser(string databaseName, string loginName, string password, int admSys, int admArm, int armBank, string userComment, long bitComplexId, string fio, string post, string phone)
        {
            // Eleven values go into Create in signature order. The int flags, the long complex
            // bitmask and the plain-text password pass through unchanged, so reordering them here
            // changes what the helper receives.
            var args = CommandArgumentsBuilder.Create(databaseName, loginName, password, admSys, admArm, armBank, userComment, bitComplexId, fio, post, phone);
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().AddNewUser), args);
        }
        public static string ClearAuditGroups(string dbName, object userName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, userName);
            // Returns the helper's string result directly. No bool unboxing applies here.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().ClearAuditGroups), args);
        }

        public static string AddUserSubgroupIntoGroup(string dbName, string subGroupName, string groupName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, subGroupName, groupName);
            // The subgroup name is placed before the group name, matching the signature order.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().AddUserSubgroupIntoGroup), args);
        }

        public static string SetAuditGroups(string dbName, object userName, string groupName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, userName, groupName);
            // userName is object-typed, and groupName is added after it.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().SetAuditGroups), args);
        }

        public static bool SetUserProfileMask(string dbName, object userName, long mask, long oldMask)
        {
            // mask and oldMask are both boxed as long, new value first. Passing the current mask
            // as oldMask alongside the new one gives the helper both states.
            var args = CommandArgumentsBuilder.Create(dbName, userName, mask, oldMask);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().SetUserProfileMask), args);
        }
        public static string EditUser(string databaseName, string loginName, int who, int admSet, string userComment)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, loginName, who, admSet, userComment);
            // Five values in signature order. The int codes who and admSet are not range-checked
            // here.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().EditUser), args);
        }

        public static string SetUserComplexes(string databaseName, string loginName, long bitComplex)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, loginName, bitComplex);
            // bitComplex is boxed as a long. Its width matches AddNewUser's bitComplexId
            // parameter, which is also long.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().SetUserComplexes), args);
        }

        public static string ChangePassword(string dbName, string userName, string password)
        {
            var args = CommandArgumentsBuilder.Create(dbName, userName, password);
            // The password travels as plain text in the argument set. The string result is
            // returned unchanged.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().ChangePassword), args);
        }

        public static string RemoveUserSubgroupFromGroup(string dbName, object subGroupName, string group)
        {
            var args = CommandArgumentsBuilder.Create(dbName, subGroupName, group);
            // subGroupName is object-typed here, while AddUserSubgroupIntoGroup takes a string for
            // the same position.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().RemoveUserSubgroupFromGroup), args);
        }

        public static DataTable GetConnections(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Returns the helper's table of connections for the named database without a cast.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetConnections), args);
        }


        public static DataTable DeleteConnection(string dbName, string loginName, bool killProcess)
        {
            var args = CommandArgumentsBuilder.Create(dbName, loginName, killProcess);
            // killProcess is boxed as a bool after the login name. The result is a DataTable, not
            // a flag.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().DeleteConnection), args);
        }

        public static DataTable GetUserCacheUpdateStat(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The database name is the only argument, and the table is passed back unchanged.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetUserCacheUpdateStat), args);
        }


        public static bool GetProfileCheckBase(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The result is unboxed to bool, so the helper must return a boxed bool.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().GetProfileCheckBase), args);
        }
        public static bool ProfileDeleteBase(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Same bool unboxing pattern as the other profile operations that take only a database
            // name.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ProfileDeleteBase), args);
        }

        public static bool ProfileDeleteAll(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Forwards only the database name. The outcome is reported solely through the unboxed
            // bool.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ProfileDeleteAll), args);
        }

        public static DataTable CreateGroup(string dbName, string groupName, string comment)
        {
            var args = CommandArgumentsBuilder.Create(dbName, groupName, comment);
            // Returns a DataTable, while EditGroup with the same three arguments returns a bool.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().CreateGroup), args);
        }

        public static bool EditGroup(string dbName, string groupName, string comment)
        {
            var args = CommandArgumentsBuilder.Create(dbName, groupName, comment);
            // The group name and comment are forwarded in order, and the object result is unboxed
            // to bool.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().EditGroup), args);
        }

        public static DataTable GetTreeGroups(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The table is returned exactly as the helper produces it.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetTreeGroups), args);
        }
        #endregion

        #region JOBSCHEDULLING

        public static DataSet GetJob(string jobId)
        {
            var args = CommandArgumentsBuilder.Create(jobId);
            // jobId is a string and is not parsed here, so any format is forwarded as given.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().GetJob), args);
        }

        public static DataTable GetDataBaseNameList()
        {
            var args = CommandArgumentsBuilder.Create();
            // Parameterless. The helper's DataTable is returned as is.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetDataBaseNameList), args);
        }

        public static bool CreateJob(string JobName, bool Enabled, string DBName, string Cmd, int FreqType, int FreqInterval, int FreqSubdayType, int FreqSubdayInterval, int FreqRelativeInterval, int FreqRecurrenceFactor, int ActiveStartDate, int ActiveEndDate, int ActiveStartTime, int ActiveEndTime)
        {
            // Fourteen values go into Create in signature order. None of the schedule integers or
            // the Enabled flag are range-checked here, so an invalid value is forwarded untouched.
            var args = CommandArgumentsBuilder.Create(JobName, Enabled, DBName, Cmd, FreqType, FreqInterval, FreqSubdayType, FreqSubdayInterval, FreqRelativeInterval, FreqRecurrenceFactor, ActiveStartDate, ActiveEndDate, ActiveStartTime, ActiveEndTime);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().CreateJob), args);
        }

        public static bool EditJob(string JobId, string JobOldName, string JobName, bool Enabled, string DBName, string Cmd, int StepId, int FreqType, int FreqInterval, int FreqSubdayType, int FreqSubdayInterval, int FreqRelativeInterval, int FreqRecurrenceFactor, int ActiveStartDate, int ActiveEndDate, int ActiveStartTime, int ActiveEndTime)
        {
            // Seventeen values, with JobId, JobOldName and the new JobName leading and StepId
            // inserted after Cmd. Every position must line up with CreateJob's schedule values
            // shifted by one.
            var args = CommandArgumentsBuilder.Create(JobId, JobOldName, JobName, Enabled, DBName, Cmd, StepId, FreqType, FreqInterval, FreqSubdayType, FreqSubdayInterval, FreqRelativeInterval, FreqRecurrenceFactor, ActiveStartDate, ActiveEndDate, ActiveStartTime, ActiveEndTime);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().EditJob), args);
        }

        public static bool DeleteJob(string jobId)
        {
            var args = CommandArgumentsBuilder.Create(jobId);
            // Only the job id is passed. The result is unboxed to bool.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().DeleteJob), args);
        }

        public static InfoResult RunJob(string jobId)
        {
            var args = CommandArgumentsBuilder.Create(jobId);
            // Returns a typed InfoResult, so the outcome is richer than the bool from DeleteJob.
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().RunJob), args);
        }

        public static DataSet GetAvailableFolder(string mode, string callParameters)
        {
            var args = CommandArgumentsBuilder.Create(mode, callParameters);
            // mode and callParameters are forwarded as raw strings in that order.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().GetAvailableFolder), args);
        }

        #endregion

        public static InfoResult ExecQuery(string dbName, string query)
        {
            // The caller's query text is forwarded verbatim as the second argument. The outcome
            // comes back as an InfoResult.
            var args = CommandArgumentsBuilder.Create(dbName, query);
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().ExecQuery), args);
        }


        public static string GetCurrentUsername()
        {
            var args = CommandArgumentsBuilder.Create();
            // No arguments are passed. The helper's string is returned directly.
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().GetCurrentUsername), args);
        }

        public static bool DeleteUser(string databaseName, List<string> loginName, bool delFromSQL)
        {
            // loginName is one List<string> value, followed by the delFromSQL flag. An empty list
            // is forwarded without any check here.
            var args = CommandArgumentsBuilder.Create(databaseName, loginName, delFromSQL);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().DeleteUser), args);
        }

        public static DataTable GetUserGroups(string databaseName, object idOrName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, idOrName);
            // idOrName is object-typed, so either an id or a name can be passed in the same
            // position.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetUserGroups), args);
        }

        public static DataTable GetAllGroups(string databaseName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName);
            // The database name is the only input, and the table is returned uncast.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetAllGroups), args);
        }

        public static bool ProfileCheckMove(string databaseName, string userName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, userName);
            // The user name follows the database name, and the bool comes from unboxing.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ProfileCheckMove), args);
        }

        public static DataTable ProfileGetBase(string databaseName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName);
            // Runs as DomainCommand<object> and then uses a reference cast to DataTable. A null
            // result passes through as null, unlike the bool unboxing elsewhere, but any
            // non-DataTable object throws InvalidCastException.
            return (DataTable)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ProfileGetBase), args);
        }

        public static DataSet ProfileCopyToBase(string databaseName, string userName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, userName);
            // Returns the helper's DataSet typed, with no cast needed.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().ProfileCopyToBase), args);
        }

        public static DataSet ProfileDelete(string databaseName, string userName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, userName);
            // Same two-argument shape as ProfileCopyToBase. The DataSet is passed back unchanged.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().ProfileDelete), args);
        }


        public static DataSet ProfileGetUsersToCopyProfiles(string databaseName, string userName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, userName);
            // Database name then user name. The DataSet is returned as produced.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().ProfileGetUsersToCopyProfiles), args);
        }

        public static DataSet ProfileCopyFromAnotherUser(string databaseName, string userName, string userNameFrom)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, userName, userNameFrom);
            // The target user comes before the source user. Keeping this order matters because the
            // two string arguments cannot be told apart by type.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().ProfileCopyFromAnotherUser), args);
        }

        public static DataSet ProfileCopyFromBase(string databaseName, string userName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, userName);
            // Returns the DataSet from the helper without conversion.
            return DomainProxy<DataSet>.ExecuteCommand(new DomainCommand<DataSet>(new SqlAdminSqlServerHelper().ProfileCopyFromBase), args);
        }

        public static bool DeleteGroup(string databaseName, string groupName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, groupName);
            // The group name is forwarded, and the object result is unboxed to bool.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().DeleteGroup), args);
        }

        public static DataTable GetUsersInGroup(string databaseName, object idOrName)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, idOrName);
            // idOrName is object-typed, as in GetUserGroups, and is forwarded as given.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetUsersInGroup), args);
        }

        public static bool ProfileAddToBase(string databaseName, int userId)
        {
            var args = CommandArgumentsBuilder.Create(databaseName, userId);
            // userId is boxed as an int. This is the only profile call here that identifies the
            // user by number rather than by name.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ProfileAddToBase), args);
        }

        public static DataTable GetGroupUsers(string dbName, int groupId)
        {
            var args = CommandArgumentsBuilder.Create(dbName, groupId);
            // groupId is boxed as an int, in contrast to GetUsersInGroup's object-typed id-or-name
            // argument.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetGroupUsers), args);
        }

        #region Report Server

        public static bool CheckReportServerAvaliability(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The availability result is unboxed to bool, so the helper must return a boxed bool
            // and not null.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().CheckReportServerAvaliability), args);
        }

        public static DataTable GetReportData(string dbName, string link)
        {
            var args = CommandArgumentsBuilder.Create(dbName, link);
            // link is forwarded as a string after the database name.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetReportData), args);
        }

        public static DataTable GetReportServerData(string dbName, string link)
        {
            var args = CommandArgumentsBuilder.Create(dbName, link);
            // Same argument shape as GetReportData, with the table returned as is.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetReportServerData), args);
        }

        public static InfoResult CreateReportServer(string cMainServer, string cDBMain, string rmtusermain, string rmtpasswordmain, string cPathBackup, string cFileBackup, string cReportServer, string cDBReport, string rmtuserreport, string rmtpasswordreport, string cDeviceTarget, string cPathRestore, string cFileRestore, string[][] data)
        {
            // Fourteen values in signature order, including two sets of remote credentials and the
            // jagged data array as the last item. The array is added as one value and is not
            // inspected here.
            var args = CommandArgumentsBuilder.Create(cMainServer, cDBMain, rmtusermain, rmtpasswordmain, cPathBackup, cFileBackup, cReportServer, cDBReport, rmtuserreport, rmtpasswordreport, cDeviceTarget, cPathRestore, cFileRestore, data);
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().CreateReportServer), args);
        }

        public static InfoResult EditReportServer(string cMainServer, string cDBMain, string rmtusermain, string rmtpasswordmain, string cPathBackup, string cFileBackup, string cReportServer, string cDBReport, string rmtuserreport, string rmtpasswordreport, string cDeviceTarget, string cPathRestore, string cFileRestore, string[][] data, string link)
        {
            // Uses the same thirteen values and data array as CreateReportServer, with link
            // appended last. Any change to CreateReportServer's order has to be mirrored here.
            var args = CommandArgumentsBuilder.Create(cMainServer, cDBMain, rmtusermain, rmtpasswordmain, cPathBackup, cFileBackup, cReportServer, cDBReport, rmtuserreport, rmtpasswordreport, cDeviceTarget, cPathRestore, cFileRestore, data, link);
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().EditReportServer), args);
        }

        public static InfoResult DeleteReportServer(string dbName, string link)
        {
            var args = CommandArgumentsBuilder.Create(dbName, link);
            // The database name and link are forwarded, and the typed InfoResult is returned.
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().DeleteReportServer), args);
        }
        #endregion

        public static DataTable GetJobHistory(string jobId)
        {
            var args = CommandArgumentsBuilder.Create(jobId);
            // The job id is forwarded as a string, and the history table is returned uncast.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetJobHistory), args);
        }

        public static InfoResult ClearJobHistory(string jobId)
        {
            var args = CommandArgumentsBuilder.Create(jobId);
            // Returns an InfoResult, unlike the bool returned by DeleteJob for the same job-id
            // argument.
            return DomainProxy<InfoResult>.ExecuteCommand(new DomainCommand<InfoResult>(new SqlAdminSqlServerHelper().ClearJobHistory), args);
        }

        public static DataTable GetExecutorData(string dbName, object userName)
        {
            var args = CommandArgumentsBuilder.Create(dbName, userName);
            // userName is object-typed and forwarded as given.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetExecutorData), args);
        }
        public static string SetUserExecutor(string dbName, string login, string fio, string post, string phone)
        {
            // Login, name, post and phone follow the database name in signature order, as strings.
            var args = CommandArgumentsBuilder.Create(dbName, login, fio, post, phone);
            return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSqlServerHelper().SetUserExecutor), args);
        }

        //******************user data
        public static Hashtable GetUserData(string dbName, string username)
        {
            // The result comes back typed as a Hashtable, so no cast is applied here.
            var args = CommandArgumentsBuilder.Create(dbName, username);
            return DomainProxy<Hashtable>.ExecuteCommand(new DomainCommand<Hashtable>(new SqlAdminSqlServerHelper().GetUserData), args);
        }

        public static HtmlResult ImportUser(string dbName, List<string[]> userdata)
        {
            // Binds the helper's ImportUserData method, not a method named ImportUser. userdata is
            // added as a single List<string[]> value.
            var args = CommandArgumentsBuilder.Create(dbName, userdata);
            return DomainProxy<HtmlResult>.ExecuteCommand(new DomainCommand<HtmlResult>(new SqlAdminSqlServerHelper().ImportUserData), args);
        }

        public static bool CreateMessagingServer(string dbName, string messagingDbName, string dbPath, string queryInterval, string lifetime)
        {
            // queryInterval and lifetime are strings and are not parsed here, so non-numeric text
            // reaches the helper unchanged.
            var args = CommandArgumentsBuilder.Create(dbName, messagingDbName, dbPath, queryInterval, lifetime);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().CreateMessagingServer), args);
        }

        public static object ConfigureMessagingServer(string dbName, string queryInterval, string lifetime)
        {
            var args = CommandArgumentsBuilder.Create(dbName, queryInterval, lifetime);
            // The result is unboxed to bool and then returned as object. The caller therefore
            // receives a boxed bool, and a null or non-bool helper result still throws.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ConfigureMessagingServer), args);
        }

        public static string[] SearchMessagingServers(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // The array result is typed, so it is returned without any cast.
            return DomainProxy<string[]>.ExecuteCommand(new DomainCommand<string[]>(new SqlAdminSqlServerHelper().SearchMessagingServers), args);
        }

        public static bool ConnectMessagingServers(string dbName, string messagingServer)
        {
            var args = CommandArgumentsBuilder.Create(dbName, messagingServer);
            // messagingServer is forwarded after the database name, and the object result is
            // unboxed to bool.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ConnectMessagingServers), args);
        }

        public static object DisconnectMessagingServers(string dbName, string messagingServer)
        {
            var args = CommandArgumentsBuilder.Create(dbName, messagingServer);
            // Returns object, but the value is unboxed to bool first, so callers get a boxed bool.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().DisconnectMessagingServers), args);
        }

        public static object ManagePrimaryStore(string dbName, int mode, string serverName, string primaryDbName, string remoteLogin, string remotePassword, string directory)
        {
            // mode is boxed as an int and placed second, followed by the server, database,
            // credentials and directory in signature order.
            var args = CommandArgumentsBuilder.Create(dbName, mode, serverName, primaryDbName, remoteLogin, remotePassword, directory);
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().ManagePrimaryStore), args);
        }

        public static object DeletePrimaryStore(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Same unbox-then-return-as-object pattern as ManagePrimaryStore.
            return (bool)DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSqlServerHelper().DeletePrimaryStore), args);
        }

        public static HtmlResult CreateNewUsers(string dbName, Dictionary<string, int> groupsUsersCount, List<int> bAccounts, int linkArm, string maskUserName, int passwordLength, bool passwordNumered, bool passwordUpperUse)
        {
            // Eight values in signature order. The group-to-count dictionary and the bAccounts
            // list are each added as one value, and passwordLength is not range-checked here.
            var args = CommandArgumentsBuilder.Create(dbName, groupsUsersCount, bAccounts, linkArm, maskUserName, passwordLength, passwordNumered, passwordUpperUse);
            return DomainProxy<HtmlResult>.ExecuteCommand(new DomainCommand<HtmlResult>(new SqlAdminSqlServerHelper().CreateNewUsers), args);
        }

        public static DataTable GetArmList(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Returns the helper's table for the database unchanged.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetArmList), args);
        }

        public static DataTable GetBAccountsList(string dbName)
        {
            var args = CommandArgumentsBuilder.Create(dbName);
            // Binds the helper method spelled GetBaccountsList, whose capitalisation differs from
            // this method's name.
            return DomainProxy<DataTable>.ExecuteCommand(new DomainCommand<DataTable>(new SqlAdminSqlServerHelper().GetBaccountsList), args);
        }
    }
}
