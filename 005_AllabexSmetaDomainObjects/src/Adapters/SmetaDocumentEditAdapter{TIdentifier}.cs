namespace Allabex.Smeta.DomainObjects.Adapters
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Data.Common;
   using System.Linq;
   using System.Threading;
   using System.Threading.Tasks;

   using Allabex.Core.Collections;
   using Allabex.Core.Data;
   using Allabex.Core.DomainObjects;
   using Allabex.Core.DomainObjects.Abstract.Adapters;
   using Allabex.Core.DomainObjects.Adapters;
   using Allabex.Core.DomainObjects.DataHelpers;
   using Allabex.Core.DomainObjects.OutcomeIdentifiers;
   using Allabex.Core.DomainObjects.Results;
   using Allabex.DbClient;
   using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
   using Allabex.Smeta.DomainObjects.Utils;
   using Allabex.Utilities;

   /// <summary>
   /// Represents smeta document edit adapter.
   /// </summary>
   /// <typeparam name="TIdentifier"> Generic parameter. </typeparam>
   public class SmetaDocumentEditAdapter<TIdentifier> : DocumentEditAdapter<TIdentifier, DocumentEditOutcome>
      where TIdentifier : DocumentEditIdentifier
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SmetaDocumentEditAdapter{TIdentifier}"/> class.
      /// </summary>
      /// <param name="context"> An instance of <see cref="IAdapterContext"/> object. </param>
      /// <param name="settingsAdapter"> An instnce of <see cref="SettingsAdapter"/> object. </param>
      /// <param name="htmlReportAdapter"> An instnce of <see cref="HtmlReportAdapter"/> object. </param>
      /// <param name="registrationAdapter"> An instnce of <see cref="RegistrationAdapter"/> object. </param>
      /// <param name="documentSettingsAdapter"> An instnce of <see cref="DocumentSettingsAdapter"/> object. </param>
      /// <param name="objectsAdapter"> An instnce of <see cref="ObjectsAdapter"/> object. </param>
      public SmetaDocumentEditAdapter(
          IAdapterContext context,
          SettingsAdapter settingsAdapter,
          HtmlReportAdapter htmlReportAdapter,
          RegistrationAdapter registrationAdapter,
          DocumentSettingsAdapter documentSettingsAdapter,
          ObjectsAdapter objectsAdapter)
          : base(context, settingsAdapter, htmlReportAdapter, registrationAdapter, documentSettingsAdapter, objectsAdapter)
      {
      }

      /// <summary>
      /// Implements the logic for loading an outcome for an editor using the specified identifier.
      /// </summary>
      /// <param name="identifier">An instance of the <typeparamref name="TIdentifier"/> object that has data needed to get the outcome.</param>
      /// <param name="cancellationToken"> CancellationToken object. </param>
      /// <returns> A <see cref="DocumentEditOutcome"/> object. </returns>
      public override async Task<DocumentEditOutcome> LoadOutcomeAsync(TIdentifier identifier, CancellationToken cancellationToken = default)
      {
         if (identifier is SmetaDocumentEditIdentifier smetaId && smetaId.FilterData.IsTemplate && smetaId.FilterData.CMode == "copy" && smetaId.DocumentEditOutcome != null)
         {
            using DbConnection connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);

            DataTable table = smetaId.DocumentEditOutcome.Data.Tables[smetaId.TableName];
            DataRow row = table.Rows[smetaId.RowIndex];
            string[] columns = table.Columns.OfType<DataColumn>().Select(c => c.ColumnName).Where(c => !c.ToLower().StartsWith("name_") && !c.ToLower().StartsWith("code_")).ToArray();

            StringObjDictionary columnsDictionary = new StringObjDictionary();
            foreach (var c in columns)
               columnsDictionary.Add(c, c);

            List<string> columnsList = SaveDocumentAdapter.CreateTempColumns(smetaId.DocumentEditOutcome.DataSchema, DataSource.DataSourceType, columnsDictionary, table, "", smetaId.DocumentEditOutcome.Data.Tables.IndexOf(table));
            await DbAccess.CreateTempTableAsync("#templateRest", DataSource.ConnectionSettings, connection, null, columnsList.ToArray(), cancellationToken).ConfigureAwait(false);
            List<IEnumerable<string>> rows = new List<IEnumerable<string>>();
            List<string> rowValues = AdapterUtils.BuildRowValues(DataSource.DataSourceType, table, columns.ToString(','), row);
            rows.Add(rowValues.ToArray());
            await DbAccess.InsertValuesAsync("#templateRest", DataSource.ConnectionSettings, connection, columnsList.ToArray(), rows, cancellationToken).ConfigureAwait(false);
            return await GetDocumentAsync(identifier, connection, null, cancellationToken).ConfigureAwait(false);
         }

         return await base.LoadOutcomeAsync(identifier, cancellationToken).ConfigureAwait(false);
      }

      /// <summary>
      /// Gets result of GET_G_PROV_STATES procedure execution.
      /// </summary>
      /// <param name="link"> Link of document. </param>
      /// <param name="doc"> Value is DOC or EDIT. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Result of GET_G_PROV_STATES procedure execution. </returns>
      public async Task<DataSetResult> GetDocumentInfoAsync(string link, bool doc, CancellationToken cancellationToken = default)
      {
         string proc = @"dbo.GET_G_PROV_STATES";
         return new DataSetResult(
             await ExecuteDataSetAsync(
                 null,
                 CommandType.StoredProcedure,
                 proc,
                 1,
                 cancellationToken,
                 Param("@LINK_DOC", link), Param("@MODE", doc ? "DOC" : "EDIT")).ConfigureAwait(false));
      }

      /// <summary>
      /// Save message and update state by setting Warning.
      /// </summary>
      /// <param name="link"> Document link. </param>
      /// <param name="msg"> Message text. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Query result. </returns>
      public async Task<QueryResult> SaveMessageAsync(string link, string msg, CancellationToken cancellationToken = default)
      {
         string proc = @"dbo.XA_UPDATE_G_PROV_STATE";
         await this.ExecuteNonQueryAsync(
             null,
             CommandType.StoredProcedure,
             proc,
             cancellationToken,
             Param("@LINK_DOC", link), Param("@STATE_CODE", "MSG"), Param("@VALUE", 1), Param("@Note", msg));
         return new QueryResult();
      }

      /// <summary>
      /// Refresh balances.
      /// </summary>
      /// <param name="dateB"> Date begin. </param>
      /// <param name="dateE"> Date end. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Protocol. </returns>
      public async Task<DataSetResult> GetTableDataAsync(DateTime dateB, DateTime dateE, CancellationToken cancellationToken = default)
      {
         return new DataSetResult(
             await ExecuteDataSetAsync(
                 null,
                 CommandType.StoredProcedure,
                 "dbo.SYS_REFRESH_SALDO_OPERATIVE_DATE",
                 1,
                 cancellationToken,
                 Param("@IN_PERIOD_BEG", dateB),
                 Param("@IN_PERIOD_END", dateE)).ConfigureAwait(false));
      }

      /// <summary>
      /// Gets protocol data.
      /// </summary>
      /// <param name="objParams"> Object parameters. </param>
      /// <param name="procedure"> Procedure name. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Protocol link. </returns>
      public async Task<DataSetResult> GetTableDataProcessAsync(SerializableStringDictionary objParams, string procedure, CancellationToken cancellationToken = default)
      {
         List<DbParameter> parameters = new List<DbParameter>();
         foreach (var item in objParams.Dictionary)
         {
            parameters.Add(Param(item.Key, item.Value));
         }

         const string MODE = "init";
         parameters.Add(Param("cMode", MODE));
         DbParameter pValue = Param("@iLinkProtokol", ParameterDirection.Output, DBNull.Value, false);
         pValue.DbType = DbType.Int32;
         parameters.Add(pValue);

         DataSetResult result = new DataSetResult(
             await ExecuteDataSetAsync(
                 null,
                 CommandType.StoredProcedure,
                 procedure,
                 1,
                 cancellationToken,
                 parameters.ToArray()).ConfigureAwait(false));

         string CaptionProtocol = "PROTOCOL";
         string CHNumber = "LINK";
         DataTable dt = new DataTable(CaptionProtocol);
         dt.Columns.Add(CHNumber, typeof(int));
         DataRow dr = dt.NewRow();
         dr[CHNumber] = pValue.Value;
         dt.Rows.Add(dr);
         dt.AcceptChanges();
         result.Value.Tables.Add(dt);

         return result;
      }

      /// <summary>
      /// Gets protocol.
      /// </summary>
      /// <param name="objParams"> Object parameters. </param>
      /// <param name="procedure"> Procedure name. </param>
      /// <param name="linkProtocol"> Protocol link. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Protocol. </returns>
      public async Task<HtmlResult> GetProtocolAsync(SerializableStringDictionary objParams, string procedure, int linkProtocol, CancellationToken cancellationToken = default)
      {
         List<DbParameter> parameters = new List<DbParameter>();
         foreach (var item in objParams.Dictionary)
         {
            parameters.Add(Param(item.Key, item.Value));
         }

         const string MODE = "end";
         parameters.Add(Param("@cMode", MODE));
         parameters.Add(Param("@iLinkProtokol", linkProtocol));

         DataSet ds = await ExecuteDataSetAsync(
             null,
             CommandType.StoredProcedure,
             procedure,
             3,
             cancellationToken,
             parameters.ToArray()).ConfigureAwait(false);
         DataSetResult result = new DataSetResult(ds);

         using var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);
         var ht = HtmlReportHelper.GetHtmlCode(result.Value.Tables[0]);
         ht.Data = result.Value;
         ht.Result = 2;
         ht.Type = 13;
         ht.IsLeave = true;
         ht.Link = "1";
         return ht;
      }

      /// <summary>
      /// Recalculates rests.
      /// </summary>
      /// <param name="date">Date beg. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Query result. </returns>
      public async Task<QueryResult> RecalcRestAsync(DateTime date, CancellationToken cancellationToken = default)
      {
         string proc = @"dbo.SYS_REFRESH_SALDO_OPERATIVE";
         await this.ExecuteNonQueryAsync(
             null,
             CommandType.StoredProcedure,
             proc,
             cancellationToken,
             Param("@DATE", date)).ConfigureAwait(false);

         return new QueryResult();
      }

      /// <summary>
      /// Start recalculation.
      /// </summary>
      /// <param name="objParams"> Object parameters. </param>
      /// <param name="procedure"> Procedure name. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Query result. </returns>
      public async Task<QueryResult> ProcessStartAsync(Dictionary<string, object> objParams, string procedure, CancellationToken cancellationToken = default)
      {
         List<DbParameter> parameters = new List<DbParameter>();
         foreach (var item in objParams)
         {
            parameters.Add(Param(item.Key, item.Value));
         }

         await this.ExecuteNonQueryAsync(
             null,
             CommandType.StoredProcedure,
             procedure,
             cancellationToken,
             parameters.ToArray()).ConfigureAwait(false);

         return new QueryResult();
      }

      /// <summary>
      /// Set events recalc rest.
      /// </summary>
      /// <param name="dateB"> Date begin. </param>
      /// <param name="dateE"> Date end. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Query result. </returns>
      public async Task<QueryResult> SetEventsAsync(System.DateTime dateB, System.DateTime dateE, CancellationToken cancellationToken = default)
      {
         await this.ExecuteNonQueryAsync(
             null,
             CommandType.StoredProcedure,
             "dbo.SET_EVENTS_RECALC_REST",
             cancellationToken,
             Param("@DATE_BEGIN", dateB),
             Param("@DATE_END", dateE)).ConfigureAwait(false);

         return new QueryResult();
      }
   }
}
