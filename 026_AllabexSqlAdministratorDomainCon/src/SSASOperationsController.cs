/*
 * Runs SSAS server, backup, restore and role operations as static calls. Each method packs the
 * configured connection string, followed by its own parameters in order, into one argument set. It
 * wraps a method of a fresh SqlAdminSSASHelper in a DomainCommand and passes both to
 * DomainProxy.ExecuteCommand, returning that typed result. No state is kept between calls, and the
 * connection string is read from SQLAdminSettings on every call.
 */
using System.Collections.Specialized;
using Allabex.Core.ServiceHelper;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.DomainControllers
{
    public class SsasOperationsController
    {
        #region Методы работы с БД

        public static void TestConnection()
        {
            // The argument set holds only the connection string, so the helper's TestConnection
            // receives nothing else.
            var args = CommandArgumentsBuilder.Create(SQLAdminSettings.ConnectionString);
			// The result is discarded because the method returns void, so callers such as the
			// login check can learn of a failure only through an exception.
			DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminSSASHelper().TestConnection), args);
        }

        public static string GetServerProperties(string dbName)
        {
			// dbName follows the connection string, and the string the command returns is passed
			// back as is.
			var args = CommandArgumentsBuilder.Create(SQLAdminSettings.ConnectionString, dbName);
			return DomainProxy<string>.ExecuteCommand(new DomainCommand<string>(new SqlAdminSSASHelper().GetServerProperties), args);
        }

        #endregion

        #region Методы работы с БД

        public static SSASResult RestoreDB(string dbName, string filename, bool overwrite, bool security, int securityCode, string password)
        {
            // The restore options follow the connection string in parameter order, with password
            // last.
            var args = CommandArgumentsBuilder.Create(SQLAdminSettings.ConnectionString, dbName, filename, overwrite, security, securityCode, password);
            return DomainProxy<SSASResult>.ExecuteCommand(new DomainCommand<SSASResult>(new SqlAdminSSASHelper().RestoreDB), args);
        }

        public static SSASResult BackupDB(string dbName, string filename, bool overwrite, bool pack, bool cbEncrypt, string password)
        {
            // The backup flags pack and cbEncrypt take the places that security and securityCode
            // hold in RestoreDB, and password is again last.
            var args = CommandArgumentsBuilder.Create(SQLAdminSettings.ConnectionString, dbName, filename, overwrite, pack, cbEncrypt, password);
            return DomainProxy<SSASResult>.ExecuteCommand(new DomainCommand<SSASResult>(new SqlAdminSSASHelper().BackupDB), args);
        }

        public static SSASResult GetRoleMembers(string dbId, string roleId)
		{
            // Role lookups take database and role IDs, while AddRole and EditRole take dbName.
            var args = CommandArgumentsBuilder.Create(SQLAdminSettings.ConnectionString, dbId, roleId);
            return DomainProxy<SSASResult>.ExecuteCommand(new DomainCommand<SSASResult>(new SqlAdminSSASHelper().GetRoleMembers), args);
        }

        public static RoleProperties GetRoleProperties(string dbId, string roleId)
        {
            var args = CommandArgumentsBuilder.Create(SQLAdminSettings.ConnectionString, dbId, roleId);
            return DomainProxy<RoleProperties>.ExecuteCommand(new DomainCommand<RoleProperties>(new SqlAdminSSASHelper().GetRoleProperties), args);
        }

		public static SSASResult AddRole(string dbName, string roleName, string roleDescription, bool administer, bool process, bool readDefinition, StringCollection membersToAdd)
		{
			// membersToAdd is the last argument, after the three permission flags.
			var args = CommandArgumentsBuilder.Create(SQLAdminSettings.ConnectionString, dbName, roleName, roleDescription, administer, process, readDefinition, membersToAdd);
			return DomainProxy<SSASResult>.ExecuteCommand(new DomainCommand<SSASResult>(new SqlAdminSSASHelper().AddRole), args);
		}

		public static SSASResult EditRole(string dbName, string roleID, string roleName, string roleDescription, bool administer, bool process, bool readDefinition, StringCollection membersToAdd, StringCollection membersToRemove)
		{
			// The role is given both by roleID and by roleName, and membersToAdd comes before
			// membersToRemove in the argument set.
			var args = CommandArgumentsBuilder.Create(SQLAdminSettings.ConnectionString, dbName, roleID, roleName, roleDescription, administer, process, readDefinition, membersToAdd, membersToRemove);
			return DomainProxy<SSASResult>.ExecuteCommand(new DomainCommand<SSASResult>(new SqlAdminSSASHelper().EditRole), args);
		}

		#endregion

	}
}
