/*
 * Supplies data for the SQL administrator navigator and applies changes to databases. Each method
 * packs its inputs into CommandArguments, in the order given, and runs a SqlAdminNavigatorHelper
 * or SqlAdminSSASHelper method through DomainProxy.ExecuteCommand. Configure sets up the cached
 * command that loads the root tree. LoadNodes fetches the children of one expanded node, chosen by
 * its node type. The class keeps no state of its own, so the methods can be called in any order
 * once the base model has connection settings.
 */
using System;
using System.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.UI;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.ServiceHelper;
using Allabex.Core.Utils;
using Allabex.DbClient;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;


namespace Allabex.SqlAdministrator.DomainControllers.UI
{
    public class SqlAdminNavigatorModel : NavigatorModel
    {
        public SqlAdminNavigatorModel(ConnectionSettings connectionSettings)
            : base(connectionSettings)
        {
        }

        /// <summary>
        /// The root tree command receives the server type and connection string. It is keyed
        /// "NAVIGATOR" and cached only when SystemSettings.IsNavigatorCaching is on. The cache
        /// entry is given a readable title before the base Configure overload stores the command.
        /// </summary>
        public override void Configure(string sqlStatement)
        {
            CommandArguments arguments =
                CommandArgumentsBuilder.Create(new object[] { SQLAdminSettings.Instance.ServerType,SQLAdminSettings.ConnectionString },
                                               "NAVIGATOR", SystemSettings.Instance.IsNavigatorCaching, sqlStatement);
            arguments.AddCacheAttributes(GetCacheAttributes(true));
            arguments.CachingAttributes.ObjectInfo = new ObjectInfo { Title = "Дерево навигатора" };

            Configure(new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminNavigatorHelper().GetTree), arguments);
        }

        /// <summary>
        /// A null result means there is nothing to add. This happens when the node has no children,
        /// is already loaded, or has an unhandled type. This method does not set
        /// SqlAdminNodesLoaded itself.
        /// </summary>
        public ITreeStruct<ILeaf> LoadNodes(NavigatorLeaf nodeData,  string dbName)
        {
            if (!nodeData.SqlAdminHasNodes)
                return null;

            if (nodeData.SqlAdminNodesLoaded)
                return null;

            switch (nodeData.SqlAdminNodeType)
            {
                // The only argument is the HideSystemTables setting; dbName is not used for this
                // folder.
                case SqlAdminNodeType.SqlBasesFolder: // список баз данных
                    CommandArguments argumentsBases =
                        CommandArgumentsBuilder.Create(new object[] { SQLAdminSettings.Instance.HideSystemTables });
                    return DomainProxy<ITreeStruct<ILeaf>>.ExecuteCommand(
                        new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminNavigatorHelper().GetSqlBases), argumentsBases);

                // This is the only case that uses dbName, so callers must pass the database of the
                // expanded node here.
                case SqlAdminNodeType.SqlBaseContainer: // таблицы, вьюхи, процедуры и т.д. выбранной базы
                    CommandArguments argumentsDbNodes =
                        CommandArgumentsBuilder.Create(new object[] { dbName });
                    return DomainProxy<ITreeStruct<ILeaf>>.ExecuteCommand(
                        new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminNavigatorHelper().GetDBNodes), argumentsDbNodes);

                // Both SSAS folder cases, and the audit folder, pass only the connection string.
                // They differ only in the helper method invoked.
                case SqlAdminNodeType.SsasDbFolder: // управление сервером ssas
                    CommandArguments argumentsSsasNodes =
                        CommandArgumentsBuilder.Create(new object[] { SQLAdminSettings.ConnectionString });
                    return DomainProxy<ITreeStruct<ILeaf>>.ExecuteCommand(
                        new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminNavigatorHelper().GetSsasNodes), argumentsSsasNodes);

                case SqlAdminNodeType.SsasServerFolder: // базы данных ssas
                    CommandArguments argumentsSsasDatabases =
                        CommandArgumentsBuilder.Create(new object[] { SQLAdminSettings.ConnectionString });
                    return DomainProxy<ITreeStruct<ILeaf>>.ExecuteCommand(
                        new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminNavigatorHelper().GetSsasDatabaseNodes), argumentsSsasDatabases);

                case SqlAdminNodeType.AuditFolder: // папка Аудита
                    CommandArguments argumentsAuditNodes =
                        CommandArgumentsBuilder.Create(new object[] { SQLAdminSettings.ConnectionString });
                    return DomainProxy<ITreeStruct<ILeaf>>.ExecuteCommand(
                        new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminNavigatorHelper().GetAuditNodes), argumentsAuditNodes);
                // Any other node type loads nothing.
                default:
                    return null;
            }
        }

        public Hashtable LoadDbProperties(string dbName)
        {
            CommandArguments arguments =CommandArgumentsBuilder.Create(new object[] { dbName });
            // Starts as an empty table, so a SqlException leaves callers with an empty Hashtable
            // instead of null.
            var hash = new Hashtable();
            try
            {
                hash = DomainProxy<Hashtable>.ExecuteCommand(
                    new DomainCommand<Hashtable>(new SqlAdminNavigatorHelper().GetDbProperties), arguments);
            }
           catch(Exception ex)
            {
                // Only SQL errors are shown to the user in a ChooseBox and swallowed. Every other
                // exception is rethrown to the caller.
                if (ex is System.Data.SqlClient.SqlException)
                {

                    ChooseBox.Show(ex.Message ,
                                           "Не удалось загрузить свойства Базы Данных",
                                          ChooseBoxButtons.OK, ChooseIcons.Exclamation);
                }
                else
                {
                    throw ex;
                }
            }
            return hash;
        }

        public void SetRecoveryModel(string dbName, object value)
        {
            // The helper's string result is discarded, so failures surface only as exceptions from
            // ExecuteCommand.
            CommandArguments arguments = CommandArgumentsBuilder.Create(new[] { dbName, value });
            DomainProxy<string>.ExecuteCommand(
                    new DomainCommand<string>(new SqlAdminNavigatorHelper().SetRecoveryModel), arguments);
            
        }

        public void SetTrustworthy(string dbName, bool value)
        {
            // Sends the database name and flag in that order; the result is discarded.
            CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { dbName, value });
            DomainProxy<string>.ExecuteCommand(
                    new DomainCommand<string>(new SqlAdminNavigatorHelper().SetTrustworthy), arguments);
        }
        public void SetUpdateReading(string dbName, bool value)
        {
            // Same argument shape as SetTrustworthy: database name, then flag.
            CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] {dbName, value});
            DomainProxy<string>.ExecuteCommand(
                    new DomainCommand<string> (new SqlAdminNavigatorHelper().SetUpdateReading), arguments);
        }

      public System.Data.DataTable LoadUsers(string dbName)
        {
            // Each table loader in this group passes only the database name and returns the
            // helper's DataTable as is.
            CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { dbName });
            return DomainProxy<System.Data.DataTable>.ExecuteCommand(
                new DomainCommand<System.Data.DataTable>(new SqlAdminNavigatorHelper().GetDBSqlUsers), arguments);
        }

      public System.Data.DataTable LoadGroups(string dbName)
      {
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { dbName });
          return DomainProxy<System.Data.DataTable>.ExecuteCommand(
              new DomainCommand<System.Data.DataTable>(new SqlAdminNavigatorHelper().GetDBSqlGroups), arguments);
      }

      public ITreeStruct<ILeaf> LoadSsasRoles(string dbName)
      {
          // SSAS lookups go through SqlAdminSSASHelper and pass the connection string ahead of the
          // database name.
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { SQLAdminSettings.ConnectionString,dbName });

          return DomainProxy<ITreeStruct<ILeaf>>.ExecuteCommand(
              new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminSSASHelper().GetSsasRoles), arguments);
      }

      public ITreeStruct<ILeaf> LoadSsasCubes(string dbName)
      {
          // Same argument order as LoadSsasRoles: connection string first, then database name.
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { SQLAdminSettings.ConnectionString, dbName });
          
          return DomainProxy<ITreeStruct<ILeaf>>.ExecuteCommand(
              new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminSSASHelper().GetSsasCubes), arguments);
      }

      public System.Data.DataTable LoadReportServers(string dbName)
      {
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] {dbName});
          return DomainProxy<System.Data.DataTable>.ExecuteCommand(
              new DomainCommand<System.Data.DataTable>(new SqlAdminNavigatorHelper().GetReportServersList), arguments);
      }

      public System.Data.DataTable GetTasks()
      {
          // An empty argument array. The task list does not depend on a database or the current
          // selection.
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { });
          return DomainProxy<System.Data.DataTable>.ExecuteCommand(
              new DomainCommand<System.Data.DataTable>(new SqlAdminNavigatorHelper().GetTasks), arguments);
      }
      public System.Data.DataTable LoadMessagingServers(string dbName)
      {
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { dbName });
          return DomainProxy<System.Data.DataTable>.ExecuteCommand(
              new DomainCommand<System.Data.DataTable>(new SqlAdminNavigatorHelper().GetMessagingServersList), arguments);
      }

      public System.Data.DataTable LoadPrimaryStore(string dbName)
      {
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { dbName });
          return DomainProxy<System.Data.DataTable>.ExecuteCommand(
              new DomainCommand<System.Data.DataTable>(new SqlAdminNavigatorHelper().GetPrimaryStoresList), arguments);
      }

        #region Аудит

      public System.Data.DataTable GetAuditSettings()
      {
          // The audit queries take no arguments and work at server level rather than per database.
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { });

          return DomainProxy<System.Data.DataTable>.ExecuteCommand(
              new DomainCommand<System.Data.DataTable>(new SqlAdminNavigatorHelper().GetAuditSettings), arguments);
      }

      public System.Data.DataTable GetAuditBlockedLogins()
      {
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { });

          return DomainProxy<System.Data.DataTable>.ExecuteCommand(
              new DomainCommand<System.Data.DataTable>(new SqlAdminNavigatorHelper().GetAuditBlockedLogins), arguments);
      }

      public void SetAuditState(bool state)
      {
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] {state});
          // The command is typed object and its result is ignored.
          DomainProxy<object>.ExecuteCommand( new DomainCommand<object>(new SqlAdminNavigatorHelper().SetAuditState), arguments);
      }

      public void SetAuditTryNastr(string tryNastrValue)
      {
          // The value is passed as the single argument.
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] {tryNastrValue} );
          DomainProxy<object>.ExecuteCommand( new DomainCommand<object>(new SqlAdminNavigatorHelper().SetAuditTryNastr),arguments);
      }

      public void AuditUnblockUser(string userName)
      {
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { userName });
          DomainProxy<object>.ExecuteCommand(new DomainCommand<object>(new SqlAdminNavigatorHelper().AuditUnblockUser), arguments);
      }
        
        #endregion

      #region Блокировка пользователей и входов

      /// <summary>
      /// The whole users array travels as one argument, so a single call covers every listed user.
      /// state is passed with it as the last argument.
      /// </summary>
      public void BlockDbUser(string dbName, string[] users, bool state)
      {
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[]{dbName,users,state});
          DomainProxy<object>.ExecuteCommand( new DomainCommand<object>(new SqlAdminNavigatorHelper().SetBlockDbUser),arguments);
      }

      public HtmlResult SetBlockLogin(string dbName,string[][] userData, bool state)
      {
          // Each inner array of userData is one user's data. The outcome comes back as an
          // HtmlResult instead of being discarded.
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { dbName, userData, state });
          return DomainProxy<HtmlResult>.ExecuteCommand(new DomainCommand<HtmlResult>(new SqlAdminNavigatorHelper().SetBlockLogin), arguments);
      }

      public HtmlResult GetUserJournal(string dbName,string userId)
      {
          // Passes the database name and user id in that order and returns the helper's
          // HtmlResult.
          CommandArguments arguments = CommandArgumentsBuilder.Create(new object[] { dbName, userId });
          return DomainProxy<HtmlResult>.ExecuteCommand(new DomainCommand<HtmlResult>(new SqlAdminNavigatorHelper().GetUserJournal), arguments);
      }
      #endregion

    }


}
