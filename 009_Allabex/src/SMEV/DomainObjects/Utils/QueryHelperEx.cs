/*
 * Thin helpers over DataProvider that run SQL text with no parameters and without passing a
 * connection. Except for the parameterised overload, each helper catches any exception and returns
 * it as its result object. Callers such as the adapters hand that return value straight to a
 * result's Initialize, which tells a DataSet from an Exception by its type.
 */
using System;
using System.Data;
using System.Data.Common;

using Allabex.Core.Data;
using Allabex.Core.Data.Client;

namespace Allabex.Smev.DomainObjects.Utils
{
    public static class QueryHelperEx
    {
        public static DataSet ExecuteDataset(CommandArguments arguments, CommandType commandType, string query, params DbParameter[] parameters)
        {
            // Unlike the other helpers, this overload lets exceptions propagate to the caller.
            return DataProvider.ExecuteDataSet(arguments, null, commandType, query, 0, parameters);
        }

        public static object ExecuteDataset(CommandArguments arguments, string query)
        {
            try
            {
                return DataProvider.ExecuteDataSet(arguments, null, CommandType.Text, query, 0, new DbParameter[] { });
            }
            catch (Exception e)
            {
                return e;
            }
        }

        public static object ExecuteScalar(CommandArguments arguments, string query)
        {
            try
            {
                return DataProvider.ExecuteScalar(arguments, null, CommandType.Text, query, new DbParameter[] { });
            }
            catch (Exception e)
            {
                return e;
            }
        }

        public static object ExecuteNonQuery(CommandArguments arguments, string query)
        {
            try
            {
                return DataProvider.ExecuteNonQuery(arguments, null, CommandType.Text, query, new DbParameter[] { });
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Passes the table to DataProvider.WriteToServer for the named server table. It returns
        /// null on success and the caught exception on failure.
        /// </summary>
        public static object TableToServer(CommandArguments arguments, DataTable sourceTable, string serverTableName)
        {
            try
            {
                DataProvider.WriteToServer(arguments, null, sourceTable, serverTableName);
            }
            catch (Exception e)
            {                
                return e;
            }
            return null;
        }


    }
}
