/*
 * Sends a summary-report request to the database and returns the DataSet that a stored procedure
 * produces. Both public methods use the same argument layout. Slot 0 holds the inner
 * CommandArguments for database access, slot 1 holds a DataSet whose first three tables carry
 * rules, selections and columns, and later slots hold string filters. Each call stamps one new
 * Guid on every row of the three tables and bulk-writes them to SVODREP_RULE, SVODREP_OTBOR and
 * SVODREP_COL over one open connection. It then runs a stored procedure whose uGUID parameter
 * holds that same Guid, the only value the written rows and the procedure call share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Attributes;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Utils;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    public class SvodReportCalcServiceAdapter : BaseAdapter
    {
        public SvodReportCalcServiceAdapter(IAdapterContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Runs SVODREP_CALC. Slot 6 is sent as cFormAtr, and the procedure also receives a fixed
        /// iMode of 1.
        /// </summary>
        public DataSetResult GetCalcData(CommandArguments arguments)
        {
            // The caller's tables are changed in place, since each gains a GUID column. A DataSet
            // that already has that column makes Columns.Add throw a DuplicateNameException, so
            // the same DataSet cannot be sent twice.
            DataSet parameters = (DataSet)arguments[1];

            string formCode = (string)arguments[2];
            string codeDep = (string)arguments[3];
            string beginDateString = (string)arguments[4];
            string endDateString = (string)arguments[5];
            string formAtr = (string)arguments[6];
            string version = (string)arguments[7];

            // Tables are taken by position, not by name: index 0 must be the rules, 1 the
            // selections and 2 the columns, matching the targets written below. A DataSet with
            // fewer than three tables throws here.
            DataTable ruleTable = parameters.Tables[0];
            DataTable selectionTable = parameters.Tables[1];
            DataTable columnTable = parameters.Tables[2];

            DataColumn ruleGuidColumn = new DataColumn { DataType = typeof(Guid), ColumnName = "GUID" };
            ruleTable.Columns.Add(ruleGuidColumn);

            DataColumn selectionGuidColumn = new DataColumn { DataType = typeof(Guid), ColumnName = "GUID" };
            selectionTable.Columns.Add(selectionGuidColumn);

            DataColumn columnGuidColumn = new DataColumn { DataType = typeof(Guid), ColumnName = "GUID" };
            columnTable.Columns.Add(columnGuidColumn);

            // All three tables share one Guid per call. For example, with 3 rule rows, 2 selection
            // rows and 0 column rows, five rows receive this Guid and the column table stays
            // empty.
            Guid guid = Guid.NewGuid();
            foreach (DataRow row in ruleTable.Rows)
            {
                row["GUID"] = guid;
            }
            // Commits the GUID edits, leaving every row in the Unchanged state before the bulk
            // write.
            ruleTable.AcceptChanges();
            foreach (DataRow row in selectionTable.Rows)
            {
                row["GUID"] = guid;
            }
            selectionTable.AcceptChanges();
            foreach (DataRow row in columnTable.Rows)
            {
                row["GUID"] = guid;
            }
            columnTable.AcceptChanges();

            var rulesMaps = new System.Collections.Specialized.OrderedDictionary();
            // Maps each source column to a destination column of the same name, in table order. A
            // column is left out only when it is both AutoIncrement and Unique, such as an
            // identity key. An AutoIncrement column that is not Unique is still mapped, and the
            // new GUID column is always mapped.
            foreach (string item in ruleTable.Columns.Cast<DataColumn>().Where(c => !c.AutoIncrement || !c.Unique).Select(c => c.ColumnName).ToList())
            {
                rulesMaps.Add(item, item);
            }

            var selectionMaps = new System.Collections.Specialized.OrderedDictionary();
            foreach (string item in selectionTable.Columns.Cast<DataColumn>().Where(c => !c.AutoIncrement || !c.Unique).Select(c => c.ColumnName).ToList())
            {
                selectionMaps.Add(item, item);
            }

            var columnMaps = new System.Collections.Specialized.OrderedDictionary();
            foreach (string item in columnTable.Columns.Cast<DataColumn>().Where(c => !c.AutoIncrement || !c.Unique).Select(c => c.ColumnName).ToList())
            {
                columnMaps.Add(item, item);
            }

            var beginDate = DateUtils.ToDateTime(beginDateString);
            var endDate = DateUtils.ToDateTime(endDateString);

            // Stays null only on a path that throws, so a normal return always carries the
            // procedure's result.
            DataSet svodset = null;
            var arg = (CommandArguments)arguments[0];
            // All three writes and the procedure call share this one connection, which the using
            // block disposes even when a step throws.
            using (var connection = this.GetDbAccess(arguments).GetOpenConnection(arg))
            {
                try
                {
                    // The writes must finish before the procedure runs, because the procedure is
                    // handed only the Guid and not the rows themselves.
                    this.GetDbAccess(arguments).WriteToServer(arg, connection, ruleTable, "SVODREP_RULE", rulesMaps);

                    this.GetDbAccess(arguments).WriteToServer(arg, connection, selectionTable, "SVODREP_OTBOR", selectionMaps);

                    this.GetDbAccess(arguments).WriteToServer(arg, connection, columnTable, "SVODREP_COL", columnMaps);

                    // Parameter names must match the procedure's own. Here the form code goes out
                    // as cCodeForm, while Detail sends it as cFormCode.
                    svodset = 
                        this.GetDbAccess(arguments).ExecuteDataSet(
                            arg,
                            connection,
                            CommandType.StoredProcedure,
                            "SVODREP_CALC",
                            2,
                            this.GetDbAccess(arguments).CreateParameter(arg, "dBEGIN_DATE", ParameterDirection.Input, beginDate),
                            this.GetDbAccess(arguments).CreateParameter(arg, "dEND_DATE", ParameterDirection.Input, endDate),
                            this.GetDbAccess(arguments).CreateParameter(arg, "cCodeForm", ParameterDirection.Input, formCode),
                            this.GetDbAccess(arguments).CreateParameter(arg, "cCodeDep", ParameterDirection.Input, codeDep),
                            this.GetDbAccess(arguments).CreateParameter(arg, "uGUID", ParameterDirection.Input, guid),
                            this.GetDbAccess(arguments).CreateParameter(arg, "cFormAtr", ParameterDirection.Input, formAtr),
                            this.GetDbAccess(arguments).CreateParameter(arg, "cVersion", ParameterDirection.Input, version),
                            this.GetDbAccess(arguments).CreateParameter(arg, "iMode", ParameterDirection.Input, 1));
                }
                catch(Exception es)
                {
                    // Prints the exception to the console, then rethrows it with a bare throw so
                    // the caller keeps the original stack trace.
                    Console.WriteLine(es);
                    throw;
                }
            }

            return new DataSetResult(svodset);
        }

        /// <summary>
        /// Runs SVODREP_DETAIL after the same staging steps as GetCalcData, adding a row code from
        /// slot 8 and a column order from slot 9. Slot 6 here is a form number rather than a form
        /// attribute.
        /// </summary>
        public DataSetResult Detail(CommandArguments arguments)
        {
            DataSet parameters = (DataSet)arguments[1];

            var formCode = (string)arguments[2];
            var codeDep = (string)arguments[3];
            string beginDateString = (string)arguments[4];
            string endDateString = (string)arguments[5];
            // iformnum and iColOrder arrive as strings and are converted with ConvertToInt only
            // when the parameters are built.
            var iformnum = (string)arguments[6];
            var version = (string)arguments[7];
            var crowcode = (string)arguments[8];
            var iColOrder = (string)arguments[9];

            DataTable ruleTable = parameters.Tables[0];
            DataTable selectionTable = parameters.Tables[1];
            DataTable columnTable = parameters.Tables[2];

            // Same in-place GUID column as in GetCalcData, so repeating the call on one DataSet
            // fails at this Add.
            DataColumn ruleGuidColumn = new DataColumn { DataType = typeof(Guid), ColumnName = "GUID" };
            ruleTable.Columns.Add(ruleGuidColumn);

            DataColumn selectionGuidColumn = new DataColumn { DataType = typeof(Guid), ColumnName = "GUID" };
            selectionTable.Columns.Add(selectionGuidColumn);

            DataColumn columnGuidColumn = new DataColumn { DataType = typeof(Guid), ColumnName = "GUID" };
            columnTable.Columns.Add(columnGuidColumn);

            // A new Guid per call means rows staged by an earlier request carry a different value
            // than this one's.
            Guid guid = Guid.NewGuid();
            foreach (DataRow row in ruleTable.Rows)
            {
                row["GUID"] = guid;
            }
            ruleTable.AcceptChanges();
            foreach (DataRow row in selectionTable.Rows)
            {
                row["GUID"] = guid;
            }
            selectionTable.AcceptChanges();
            foreach (DataRow row in columnTable.Rows)
            {
                row["GUID"] = guid;
            }
            columnTable.AcceptChanges();

            var rulesMaps = new System.Collections.Specialized.OrderedDictionary();
            // Same filter as in GetCalcData: only columns that are both AutoIncrement and Unique
            // are left out of the map.
            foreach (string item in ruleTable.Columns.Cast<DataColumn>().Where(c => !c.AutoIncrement || !c.Unique).Select(c => c.ColumnName).ToList())
            {
                rulesMaps.Add(item, item);
            }

            var selectionMaps = new System.Collections.Specialized.OrderedDictionary();
            foreach (string item in selectionTable.Columns.Cast<DataColumn>().Where(c => !c.AutoIncrement || !c.Unique).Select(c => c.ColumnName).ToList())
            {
                selectionMaps.Add(item, item);
            }

            var columnMaps = new System.Collections.Specialized.OrderedDictionary();
            foreach (string item in columnTable.Columns.Cast<DataColumn>().Where(c => !c.AutoIncrement || !c.Unique).Select(c => c.ColumnName).ToList())
            {
                columnMaps.Add(item, item);
            }

            var beginDate = DateUtils.ToDateTime(beginDateString);
            var endDate = DateUtils.ToDateTime(endDateString);

            DataSet svodset = null;
            var arg = (CommandArguments)arguments[0];
            using (var connection = this.GetDbAccess(arguments).GetOpenConnection(arg))
            {
                try
                {
                    // The targets are the same three tables that GetCalcData writes, so rows from
                    // both methods land in one place and differ only by Guid.
                    this.GetDbAccess(arguments).WriteToServer(arg, connection, ruleTable, "SVODREP_RULE", rulesMaps);

                    this.GetDbAccess(arguments).WriteToServer(arg, connection, selectionTable, "SVODREP_OTBOR", selectionMaps);

                    this.GetDbAccess(arguments).WriteToServer(arg, connection, columnTable, "SVODREP_COL", columnMaps);

                    // The detail procedure gets no iMode. Instead it receives cFormCode, iFormNum,
                    // cRowCode and iColOrder.
                    svodset =
                        this.GetDbAccess(arguments).ExecuteDataSet(
                            arg,
                            connection,
                            CommandType.StoredProcedure,
                            "SVODREP_DETAIL",
                            2,
                            this.GetDbAccess(arguments).CreateParameter(arg, "dBEGIN_DATE", ParameterDirection.Input, beginDate),
                            this.GetDbAccess(arguments).CreateParameter(arg, "dEND_DATE", ParameterDirection.Input, endDate),
                            this.GetDbAccess(arguments).CreateParameter(arg, "cFormCode", ParameterDirection.Input, formCode),
                            this.GetDbAccess(arguments).CreateParameter(arg, "cCodeDep", ParameterDirection.Input, codeDep),
                            this.GetDbAccess(arguments).CreateParameter(arg, "uGUID", ParameterDirection.Input, guid),
                            this.GetDbAccess(arguments).CreateParameter(arg, "iFormNum", ParameterDirection.Input, Allabex.Core.Utils.Utils.ConvertToInt(iformnum)),
                            this.GetDbAccess(arguments).CreateParameter(arg, "cVersion", ParameterDirection.Input, version),
                            this.GetDbAccess(arguments).CreateParameter(arg, "cRowCode", ParameterDirection.Input, crowcode),
                            this.GetDbAccess(arguments).CreateParameter(arg, "iColOrder", ParameterDirection.Input, Allabex.Core.Utils.Utils.ConvertToInt(iColOrder)));
                }
                catch (Exception es)
                {
                    // Logged and rethrown as in GetCalcData, leaving the stack trace intact.
                    Console.WriteLine(es);
                    throw;
                }
            }

            // Returns the procedure's DataSet wrapped in a DataSetResult, without reshaping its
            // tables.
            return new DataSetResult(svodset);
        }
    }
}
