/*
 * Extension methods on CommandArguments that send scalar, non-query and DataSet commands to
 * DataProvider, and manage "sys values" and "sys links" through BaseDataAdapter. Each public
 * execute overload ends in one of three private helpers (ExecuteScalar, ExecuteNonQuery,
 * ExecuteDataSet). Dictionary overloads first turn name/value pairs into DbParameter arrays. The
 * helpers replace a null parameter array with an empty one and pass stored-procedure names through
 * KsDbClient.FixProcName. The link-aware ExecuteDataSetSp combines both groups: it inserts links
 * under a fresh Guid RID, runs the procedure, and deletes the links in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.SMU.Utils;

namespace Allabex.SMU.DomainObjects.Data
{
    public static class CommandArgumentsExtensions
    {
        /// <summary>
        /// A new client is built on every call, so the caller owns it; it is disposable, as the
        /// using block in the link-aware ExecuteDataSetSp shows.
        /// </summary>
        public static KsDbClient GetDbClient(this CommandArguments arguments)
        {
            return new KsDbClient(arguments);
        }

        #region Публичные обертывающие методы

        public static object ExecuteScalarText(this CommandArguments arguments, string commandText, params DbParameter[] parameters)
        {
            return ExecuteScalar(arguments, CommandType.Text, commandText, parameters);
        }

        /// <summary>
        /// The dictionary is converted by GetDbParameters. A null or empty dictionary becomes an
        /// empty array, so the procedure runs with no parameters.
        /// </summary>
        public static object ExecuteScalarSp(this CommandArguments arguments, string commandText,
            Dictionary<string, object> parameters)
        {
            var dbParameters = GetDbParameters(arguments, parameters);

            return ExecuteScalarSp(arguments, commandText, dbParameters);
        }

        public static object ExecuteScalarSp(this CommandArguments arguments, string commandText, params DbParameter[] parameters)
        {
            return ExecuteScalar(arguments, CommandType.StoredProcedure, commandText, parameters);
        }
        
        /// <summary>
        /// An explicit null passed for a params array arrives as null, so it is replaced before
        /// reaching DataProvider. FixProcName takes the name by ref and may rewrite it. That
        /// happens only for stored procedures; text commands are passed unchanged.
        /// </summary>
        private static object ExecuteScalar(this CommandArguments arguments, CommandType commandType, string commandText,
            params DbParameter[] parameters)
        {
            if (parameters == null) parameters = new DbParameter[0];

            if (commandType == CommandType.StoredProcedure) KsDbClient.FixProcName(ref commandText);
            return DataProvider.ExecuteScalar(arguments, null, commandType, commandText, parameters);
        }

        /// <summary>
        /// Unlike the other scalar paths, no parameters are sent and FixProcName is not applied, so
        /// commandText reaches DataProvider exactly as given.
        /// </summary>
        public static object ExecuteScalarFunction(this CommandArguments arguments, string commandText)
        {
            return DataProvider.ExecuteScalarFunction(arguments, null, commandText);
        }

        public static int ExecuteNonQueryText(this CommandArguments arguments, string commandText, params DbParameter[] parameters)
        {
            return ExecuteNonQuery(arguments, CommandType.Text, commandText, parameters);
        }

        public static int ExecuteNonQuerySp(this CommandArguments arguments, string commandText,
            Dictionary<string, object> parameters)
        {
            var dbParameters = GetDbParameters(arguments, parameters);

            return ExecuteNonQuerySp(arguments, commandText, dbParameters);
        }

        public static int ExecuteNonQuerySp(this CommandArguments arguments, string commandText, params DbParameter[] parameters)
        {
            return ExecuteNonQuery(arguments, CommandType.StoredProcedure, commandText, parameters);
        }
        
        /// <summary>
        /// Same normalisation as ExecuteScalar: a null array becomes empty and procedure names go
        /// through FixProcName. The row count returned by DataProvider is passed back unchanged.
        /// </summary>
        private static int ExecuteNonQuery(this CommandArguments arguments, CommandType commandType, string commandText,
            params DbParameter[] parameters)
        {
            if (parameters == null) parameters = new DbParameter[0];

            if (commandType == CommandType.StoredProcedure) KsDbClient.FixProcName(ref commandText);
            return DataProvider.ExecuteNonQuery(arguments, null, commandType, commandText, parameters);
        }

        /// <summary>
        /// Converts the dictionary with GetDbParameters, then uses the params overload.
        /// refCursorsCount is forwarded untouched.
        /// </summary>
        public static DataSet ExecuteDataSetText(this CommandArguments arguments, string commandText,
            int refCursorsCount, Dictionary<string, object> parameters)
        {
            var dbParameters = GetDbParameters(arguments, parameters);

            return ExecuteDataSetText(arguments, commandText, refCursorsCount, dbParameters);
        }

        public static DataSet ExecuteDataSetText(this CommandArguments arguments, string commandText,
            int refCursorsCount,
            params DbParameter[] parameters)
        {
            return ExecuteDataSet(arguments, CommandType.Text, commandText, refCursorsCount, parameters);
        }

        /// <summary>
        /// These dictionary parameters are added straight to the client, not converted by
        /// GetDbParameters. This keeps them on the same client that runs the link insert, the
        /// procedure and the link delete.
        /// </summary>
        public static DataSet ExecuteDataSetSp(this CommandArguments arguments, string commandText,
            int refCursorsCount, List<int> links, Dictionary<string, object> parameters)
        {
            using (var client = new KsDbClient(arguments))
            {
                client.AddParameters(parameters);

                DbParameter pRid = null;

                // An RID parameter is created only when there are links. Example: links [5, 7]
                // gives a new Guid RID, and "5" and "7" are inserted under it. With null or empty
                // links, pRid stays null, and both the insert and the delete return early.
                if (links != null && links.Count > 0)
                {
                    pRid = client.AddParameter("RID", Guid.NewGuid());
                }

                // The insert sits inside the try, so the finally deletes under this RID even if
                // the procedure, or the insert itself, throws.
                try
                {
                    client.InsertSysLinks(pRid, links);

                    return client.ExecuteDataSetSp(commandText, refCursorsCount);
                }
                finally
                {
                    client.DeleteSysLinks(pRid);
                }
            }
        }

        /// <summary>
        /// The dictionary is converted to DbParameters and passed to the params overload. That
        /// overload does not handle links.
        /// </summary>
        public static DataSet ExecuteDataSetSp(this CommandArguments arguments, string commandText,
            int refCursorsCount,
            Dictionary<string, object> parameters)
        {
            var dbParameters = GetDbParameters(arguments, parameters);

            return ExecuteDataSetSp(arguments, commandText, refCursorsCount, dbParameters);
        }

        public static DataSet ExecuteDataSetSp(this CommandArguments arguments, string commandText,
            int refCursorsCount,
            params DbParameter[] parameters)
        {
            return ExecuteDataSet(arguments, CommandType.StoredProcedure, commandText, refCursorsCount, parameters);
        }

        /// <summary>
        /// Shared DataSet path with the same null-array and FixProcName handling. refCursorsCount
        /// is passed to DataProvider as given.
        /// </summary>
        private static DataSet ExecuteDataSet(this CommandArguments arguments, CommandType commandType, string commandText,
            int refCursorsCount, params DbParameter[] parameters)
        {
            if (parameters == null) parameters = new DbParameter[0];

            if (commandType == CommandType.StoredProcedure) KsDbClient.FixProcName(ref commandText);
            return DataProvider.ExecuteDataSet(arguments, null, commandType, commandText, refCursorsCount, parameters);
        }

        /// <summary>
        /// The placeholder is built from the created parameter's ParameterName and the
        /// DataSourceType, not from the raw name argument.
        /// </summary>
        public static DbParameter CreateParameter(this CommandArguments arguments, string name, object value, out string parameterPlaceholderName)
        {
            var parameter = CreateParameter(arguments, name, value);

            parameterPlaceholderName = DataProvider.GetParameterPlaceholder(arguments.DataSourceType, parameter.ParameterName);

            return parameter;
        }

        public static DbParameter CreateParameter(this CommandArguments arguments, string name, object value)
        {
            return DataProvider.CreateParameter(arguments, name, value);
        }

        public static DbParameter CreateParameter(this CommandArguments arguments, string name, ParameterDirection direction, object value)
        {
            return DataProvider.CreateParameter(arguments, name, direction, value);
        }

        public static DbConnection GetOpenConnection(this CommandArguments arguments)
        {
            return DataProvider.GetOpenConnection(arguments);
        }
        #endregion

        #region Приватные обертывающие методы

        #region Создание параметров

        /// <summary>
        /// Returns an empty array rather than null, so callers can pass the result on directly.
        /// Parameter order follows the dictionary's enumeration.
        /// </summary>
        private static DbParameter[] GetDbParameters(this CommandArguments arguments, Dictionary<string, object> parameters)
        {
            if (parameters == null || parameters.Count == 0) return new DbParameter[0];
            return parameters.Select(pair => DataProvider.CreateParameter(arguments, pair.Key, pair.Value)).ToArray();
        }

        #endregion

        #region Допзапросы

        /// <summary>
        /// Fetches the list through the DocumentListAdapter singleton, passing null as the third
        /// argument. Only outcome.Data is copied into a fresh T; other outcome members are not
        /// carried over.
        /// </summary>
        public static T MetaGetList<T>(this CommandArguments arguments, DocumentListIdentifier identifier)
            where T : IRelationalOutcome, new()
        {
            DocumentListOutcome outcome = Singleton.GetInstanse<DocumentListAdapter>().GetList(arguments, identifier, null);
            var result = new T();
            result.Data = outcome.Data;
            return result;
        }

        #endregion

        /// <summary>
        /// Resolved from Singleton on each access, not cached in a field here.
        /// </summary>
        private static BaseDataAdapter BaseDataAdapter
        {
            get { return Singleton.GetInstanse<BaseDataAdapter>(); }
        }

        public static void InsertSysValues(
            this CommandArguments arguments, DbConnection connection,
            DbParameter pRid, List<KeyValuePair<string, object>> values)
        {
            BaseDataAdapter.InsertSysValues(arguments, connection, pRid, values);
        }

        public static void InsertSysValues(
            this CommandArguments arguments, DbConnection connection,
            DbParameter pRid, SerializableStringDictionary values)
        {
            BaseDataAdapter.InsertSysValues(arguments, connection, pRid, values);
        }

        public static SaveResult DeleteSysValues(
            this CommandArguments arguments, DbConnection connection,
            DbParameter pRid)
        {
            return BaseDataAdapter.DeleteSysValues(arguments, connection, pRid);
        }

        /// <summary>
        /// Passes a null connection to the connection-taking overload.
        /// </summary>
        public static void InsertSysLinks(this CommandArguments arguments, DbParameter pRid, List<int> links)
        {
            InsertSysLinks(arguments, null, pRid, links);
        }

        /// <summary>
        /// Integers become strings via ToString; for example, [1, 20] becomes ["1", "20"]. A null
        /// list stays null, so the string overload returns early.
        /// </summary>
        public static void InsertSysLinks(
            this CommandArguments arguments, DbConnection connection,
            DbParameter pRid, List<int> links)
        {
            var list = links != null
                       ? links.Select(i => i.ToString()).ToList()
                       : null;

            InsertSysLinks(arguments, connection, pRid, list);
        }

        public static void InsertSysLinks(
            this CommandArguments arguments, DbConnection connection,
            DbParameter pRid, List<string> links)
        {
            // Does nothing when there is no RID or nothing to insert. This is what lets callers
            // such as ExecuteDataSetSp call it with a null pRid.
            if (pRid == null || links == null || links.Count == 0) return;
            BaseDataAdapter.InsertSysLinks(arguments, connection, pRid, links);
        }

        public static SaveResult DeleteSysLinks(this CommandArguments arguments, DbConnection connection, DbParameter pRid)
        {
            // Returns an empty SaveResult when pRid is null, so cleanup code can call this without
            // first checking whether an RID was created.
            if (pRid == null) return new SaveResult();
            return BaseDataAdapter.DeleteSysLinks(arguments, connection, pRid);
        }
        #endregion
    }
}
