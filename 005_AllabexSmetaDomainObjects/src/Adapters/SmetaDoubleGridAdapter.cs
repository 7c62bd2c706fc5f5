namespace Allabex.Smeta.DomainObjects.Adapters
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Data.Common;
   using System.Linq;
   using System.Threading;
   using System.Threading.Tasks;

   using Allabex.Core.DomainObjects;
   using Allabex.Core.DomainObjects.Abstract.Adapters;
   using Allabex.Core.DomainObjects.Adapters;
   using Allabex.Core.DomainObjects.OutcomeIdentifiers;
   using Allabex.Core.DomainObjects.Results;
   using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
   using Allabex.Smeta.DomainObjects.Utils;
   using Allabex.Utilities;

   /// <summary>
   /// Represents smeta double grid adapter.
   /// </summary>
   public class SmetaDoubleGridAdapter : SmetaDocumentEditAdapter<SmetaDoubleGridIdentifier>
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SmetaDoubleGridAdapter"/> class.
      /// </summary>
      /// <param name="context"> An instance of <see cref="IAdapterContext"/> object. </param>
      /// <param name="settingsAdapter"> An instnce of <see cref="SettingsAdapter"/> object. </param>
      /// <param name="htmlReportAdapter"> An instnce of <see cref="HtmlReportAdapter"/> object. </param>
      /// <param name="registrationAdapter"> An instnce of <see cref="RegistrationAdapter"/> object. </param>
      /// <param name="documentSettingsAdapter"> An instnce of <see cref="DocumentSettingsAdapter"/> object. </param>
      /// <param name="objectsAdapter"> An instnce of <see cref="ObjectsAdapter"/> object. </param>
      public SmetaDoubleGridAdapter(
          IAdapterContext context,
          SettingsAdapter settingsAdapter,
          Core.DomainObjects.Adapters.HtmlReportAdapter htmlReportAdapter,
          RegistrationAdapter registrationAdapter,
          DocumentSettingsAdapter documentSettingsAdapter,
          ObjectsAdapter objectsAdapter)
          : base(context, settingsAdapter, htmlReportAdapter, registrationAdapter, documentSettingsAdapter, objectsAdapter)
      {
      }


      /// <summary>
      /// Gets result of FIRST_REST_LOAD_BY_ACCOUNT procedure execution.
      /// </summary>
      /// <param name="depLink">Department link.</param>
      /// <param name="date"> Rest date. </param>
      /// <param name="accLink">Account link.</param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Result of procedure execution. </returns>
      public async Task<DataSetResult> LoadRestsByAccountAsync(int depLink, DateTime date, int accLink, CancellationToken cancellationToken = default)
      {
         const string sql = @"dbo.FIRST_REST_LOAD_BY_ACCOUNT";

         return new DataSetResult(
             await ExecuteDataSetAsync(
                 null,
                 CommandType.StoredProcedure,
                 sql,
                 3,
                 cancellationToken,
                 Param("iDEP", depLink),
                 Param("@dDATE", date),
                 Param("iAccount", accLink)).ConfigureAwait(false));
      }

      /// <summary>
      /// Gets result of X_GET_OPER_REST procedure execution.
      /// </summary>
      /// <param name="depLink">Department link.</param>
      /// <param name="date"> Rest date. </param>
      /// <param name="accLink">Account link.</param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Result of procedure execution. </returns>
      public async Task<DataSetResult> RefreshRestsAsync(int depLink, DateTime date, int accLink, CancellationToken cancellationToken = default)
      {
         const string sql = @"dbo.X_GET_OPER_REST";

         return new DataSetResult(
             await ExecuteDataSetAsync(
                 null,
                 CommandType.StoredProcedure,
                 sql,
                 3,
                 cancellationToken,
                 Param("@dDATE", date),
                 Param("iAccount", accLink),
                 Param("@iDep_LINK", depLink)).ConfigureAwait(false));
      }

      /// <summary>
      /// Saves visual schema table data.
      /// </summary>
      /// <param name="outcome"> Tab outcome. </param>
      /// <param name="cancellationToken"> Cancellation token. </param>
      /// <returns> Result of saving.</returns>
      public async Task<DataSetResult> SaveVisualSchema(DocumentEditOutcome outcome, CancellationToken cancellationToken = default)
      {
         DataTable table = outcome.Data.Tables["VISUAL_SCHEMA"];
         using DbConnection connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);
         string[] columns = table.Columns.OfType<DataColumn>().Select(c => c.ColumnName).ToArray();

         // Creating visual schema temp table 
         await CreateTempTableAsync("#visualSchema", connection, null, new string[] { "link_up int", "code varchar(20)", "orders int", "visible bit", "upd int" }, cancellationToken).ConfigureAwait(false);

         // Inserting values in database
         List<IEnumerable<string>> rows = new List<IEnumerable<string>>();
         foreach (DataRow row in table.Rows)
         {
            List<string> rowValues = AdapterUtils.BuildRowValues(DataSource.DataSourceType, table, columns.ToString(','), row);
            rows.Add(rowValues.ToArray());
         }

         await InsertValuesAsync("#visualSchema", connection, null, columns, rows, cancellationToken).ConfigureAwait(false);

         return new DataSetResult(
             await ExecuteDataSetAsync(
                 connection,
                 CommandType.StoredProcedure,
                 "dbo.x_save_templates_ap",
                 1,
                 cancellationToken,
                 Param("nLink", System.Convert.ToInt32(outcome.Link))).ConfigureAwait(false));
      }
   }
}
