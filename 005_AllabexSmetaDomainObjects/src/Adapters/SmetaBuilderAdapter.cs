namespace Allabex.Smeta.DomainObjects.Adapters
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Data.Common;
   using System.Text;
   using System.Threading;
   using System.Threading.Tasks;

   using Allabex.Core.Data;
   using Allabex.Core.DomainObjects;
   using Allabex.Core.DomainObjects.Abstract.Adapters;
   using Allabex.Core.DomainObjects.Adapters;
   using Allabex.Core.DomainObjects.Results;
   using Allabex.DbClient;
   using Allabex.Smeta.DomainObjects.Utils;
   using Allabex.Utilities;

   /// <summary>
   /// Represents SmetaBuilder adapter.
   /// </summary>
   public class SmetaBuilderAdapter : BaseAdapter
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SmetaBuilderAdapter"/> class.
      /// </summary>
      /// <param name="context"> An instance of <see cref="IAdapterContext"/> object. </param>
      public SmetaBuilderAdapter(IAdapterContext context)
          : base(context)
      {
      }

      /// <summary>
      /// Gets system objects order.
      /// </summary>
      /// <returns> Result of executing stored procedure. </returns>
      /// <param name="cancellationToken"> Cancellation token. </param>
      public async Task<DataSetResult> GetSysOrderAsync(CancellationToken cancellationToken = default)
      {
         return new DataSetResult(
             await ExecuteDataSetAsync(
                 null,
                 CommandType.StoredProcedure,
                 "dbo.XU_GET_SYSOBJ_ORDER",
                 1,
                 cancellationToken).ConfigureAwait(false));
      }

      /// <summary>
      /// Gets result of stored procedure execution.
      /// </summary>
      /// <param name="spName"> Stored procedure name. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Result of executing stored procedure. </returns>
      public async Task<DataSetResult> GetSPResultAsync(string spName, CancellationToken cancellationToken = default)
      {
         string query = spName;
         return new DataSetResult(
             await ExecuteDataSetAsync(
                 null,
                 CommandType.StoredProcedure,
                 query,
                 5,
                 cancellationToken).ConfigureAwait(false));
      }

      /// <summary>
      /// Gets list of server objects of the given type.
      /// </summary>
      /// <param name="type">Server object type.</param> 
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> List of server objects. </returns>
      public async Task<DataSetResult> GetObjectListAsync(ServerObjectType type, CancellationToken cancellationToken = default)
      {
         string types;
         switch (type)
         {
            case ServerObjectType.StoredProcedure:
               types = "'P'";
               break;
            case ServerObjectType.Function:
               types = "'FN', 'IF', 'TF'";
               break;
            case ServerObjectType.View:
               types = "'V'";
               break;
            case ServerObjectType.Trigger:
               types = "'TR'";
               break;
            default:
               throw new Exception("Не описан серверный объект");
         }

         return new DataSetResult(
                await ExecuteDataSetAsync(
                    null,
                    CommandType.Text,
                    string.Format("SELECT CHECKED = CONVERT(int,0), NAME FROM SYS.OBJECTS WHERE TYPE IN ({0}) ORDER BY NAME",types),
                    1,
                    cancellationToken).ConfigureAwait(false));
      }

      /// <summary>
      /// Gets result of script procedure execution.
      /// </summary>
      /// <param name="objectName"> object name. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Result of script procedure. </returns>
      public async Task<DataSetResult> ScriptObjectAsync(string objectName, CancellationToken cancellationToken = default)
      {
         string query = "script x,\"" + objectName?.Replace("\"", "\"\"") + "\"";
         return new DataSetResult(
             await ExecuteDataSetAsync(
                 null,
                 CommandType.Text,
                 query,
                 1,
                 cancellationToken).ConfigureAwait(false));
      }

      /// <summary>
      /// Update build number. 
      /// </summary>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Query result. </returns>
      public async Task<QueryResult> UpdateBuildNumber(CancellationToken cancellationToken = default)
      {
         await ExecuteNonQueryAsync(
             null,
             CommandType.StoredProcedure,
             "dbo.X_UPGRADE_BUILD_NUMBER",
             cancellationToken).ConfigureAwait(false);

         return new QueryResult();
      }

      /// <summary>
      /// Gets result of object editor unloading script execution.
      /// </summary>
      /// <param name="info"> Build server. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Result of unloading script execution. </returns>
      public async Task<DataSetResult> UnloadObjectEditorScriptAsync(BuildServerInfo info, CancellationToken cancellationToken = default)
      {
         string proc = "dbo.x_unload_script";
         return new DataSetResult(
             await ExecuteDataSetAsync(
                 null,
                 CommandType.StoredProcedure,
                 proc,
                 1,
                 cancellationToken,
                 Param("@cLabelStart", info.ObjectEditorFrom),
                 Param("@cLabelEnd", info.ObjectEditorTo),
                 Param("@cHostName", info.ObjectEditorHost),
                 Param("@cExcludeObjMask", info.ObjectEditorMask),
                 Param("@nType", 3)).ConfigureAwait(false));
      }

      /// <summary>
      /// Gets result of object editor unloading by ticket script execution.
      /// </summary>
      /// <param name="info">Build server.</param>
      /// <param name="cancellationToken">Cancellation token.</param>
      /// <returns> Result of unloading by ticket script execution. </returns>
      public async Task<DataSetResult> UnloadObjectEditorScriptByTicketAsync(BuildServerInfo info, CancellationToken cancellationToken = default)
      {
         using var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);
         string proc = "dbo.neo_log_unload_script";
         await CreateTempTableAsync("#tmp_links", connection, null, new[] { "ord int identity(1,1)", "link int" }, cancellationToken).ConfigureAwait(false);
         await ExecuteNonQueryAsync(
             connection,
             CommandType.Text,
             "insert into #tmp_links(link)\r\nselect sv.link\r\nfrom s_neo_events_values sv inner join s_neo_events_comments ec on (sv.link_comment = ec.link)\r\nwhere ec.bug in (@ticket)",
             cancellationToken,
             Param("@ticket", info.Ticket ?? string.Empty)).ConfigureAwait(false);

         return new DataSetResult(
          await ExecuteDataSetAsync(
              connection,
              CommandType.StoredProcedure,
              proc,
              1,
              cancellationToken,
              Param("@cLabelStart", info.ObjectEditorFrom),
              Param("@cLabelEnd", info.ObjectEditorTo),
              Param("@cTempTable", "#tmp_links")).ConfigureAwait(false));
      }

      /// <summary>
      /// Gets server date.
      /// </summary>
      /// <param name="cancellationToken">Cancellation token.</param>
      /// <returns> Server date. </returns>
      public async Task<QueryResult> GetServerDateAsync(CancellationToken cancellationToken = default)
      {
         return new QueryResult(
            (await ExecuteDataSetAsync(
                null,
                CommandType.Text,
                $"SELECT CONVERT(VARCHAR(10),GETDATE(),104)",
                1,
                cancellationToken).ConfigureAwait(false)).Tables[0].Rows[0][0].ToString());
      }

      /// <summary>
      /// Gets labels of object editor from table s_neo_events_label.
      /// </summary>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Result of execution. </returns>
      public async Task<DataSetResult> GetObjectEditorLabelsAsync(CancellationToken cancellationToken = default)
      {
         return new DataSetResult(
          await ExecuteDataSetAsync(
              null,
              CommandType.Text,
              "select distinct top 10 label, date = max(date) from s_neo_events_label group by label order by date desc, label",
              1,
              cancellationToken).ConfigureAwait(false));
      }

      /// <summary>
      /// Gets next build number from SQL-server.
      /// </summary>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Build number. </returns>
      public async Task<QueryResult> GetBuildNumberAsync(CancellationToken cancellationToken = default)
      {
         DbParameter numParam = Param("NUM", ParameterDirection.InputOutput, DBNull.Value, false).SetType(DbType.String).SetSize(20);
         await ExecuteNonQueryAsync(
             null,
             CommandType.StoredProcedure,
             "dbo.NUM_BUILD_SERVER",
             cancellationToken,
             numParam).ConfigureAwait(false);

         return new QueryResult(numParam.Value.ToString());
      }

      /// <summary>
      /// Gets access scripts for objects. 
      /// </summary>
      /// <param name="objectCodesScriptAccess"> List of objects for script. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Script for objects. </returns>
      public async Task<QueryResult> ScriptAccessAsync(string objectCodesScriptAccess, CancellationToken cancellationToken = default)
      {
         StringBuilder res = new StringBuilder();
         foreach (string objCode in objectCodesScriptAccess.Split(','))
         {
            DataSet objList = await ExecuteDataSetAsync(
                null,
                CommandType.Text,
                "script p,\"" + objCode.Trim().Replace("\"", "\"\"") + "\"",
                1,
                cancellationToken).ConfigureAwait(false);
            foreach (DataRow row in objList.Tables[0].Rows)
            {
               if (!row[0].IsNullOrDBNull())
               {
                  res.AppendLine(row[0].ToString());
               }
            }
         }

         return new QueryResult(res.ToString());
      }
   }
}
