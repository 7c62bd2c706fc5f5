/*
 * Loads the column list for an object code through a ColumnChooserModel resolved for the session's
 * data source. It then maps the first table of the returned outcome into ColumnChooserRowDto
 * items, one per row.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Utilities;
using Allabex.WebNext.Core.Dto;

namespace Allabex.WebNext.Core.Models
{
    public class ColumnChooserInnerModel
    {
        private readonly ModelProvider<ColumnChooserModel> m_modelProvider;
        private readonly UserSession m_userSession;

        /// <summary>
        /// These are the column names read from each row of the returned table.
        /// </summary>
        private const string COL_NAME = "name";
        private const string COL_KEY = "key";
        private const string COL_ORDER = "orders";


        public ColumnChooserInnerModel(ModelProvider<ColumnChooserModel> modelProvider, UserSession userSession)
        {
            m_modelProvider = modelProvider;
            m_userSession = userSession;
        }

        public async Task<List<ColumnChooserRowDto>> LoadColumns(string objectCode, CancellationToken cancellationToken)
        {
            ColumnChooserModel model = m_modelProvider.ResolveModel(m_userSession.DataSource,
                new ColumnChooserIdentifier() { ObjectCode = objectCode });

            Allabex.Core.Data.RelationalOutcome outcome =
                await model.GetDataAsync(progress: null, cancellationToken: cancellationToken);

            return ConvertOutcomeToList(outcome);
        }

        private static List<ColumnChooserRowDto> ConvertOutcomeToList(Allabex.Core.Data.RelationalOutcome outcome)
        {
            // Only the first table is read, so the outcome must hold at least one table.
            DataTable dataTable = outcome.Data.Tables[0];
            // Each row maps key to dataIndex, name to text and orders to order through
            // ConvertToInt. The list keeps the table's row order and is not re-sorted by the
            // orders value.
            return dataTable.Rows.Cast<DataRow>().Select(row =>
                new ColumnChooserRowDto() { dataIndex = row[COL_KEY].ToString()!, text = row[COL_NAME].ToString()!,order = row[COL_ORDER].ConvertToInt() }).ToList();
        }
    }
}
