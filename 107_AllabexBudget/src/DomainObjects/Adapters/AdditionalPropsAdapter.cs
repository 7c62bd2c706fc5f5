using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Additional properties (extra details) of the records of an object: what properties the object
    /// has (budget.add_props_schema) and their values for each record (budget.add_props_values).
    /// </summary>
    public class AdditionalPropsAdapter : BaseAdapter
    {
        public AdditionalPropsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Table 0: the properties of the object as form controls (name, table_name, column_name,
        /// caption, asptype, field_alias, orders); table 1: the values the properties take from their
        /// lists (name, value).
        /// </summary>
        public async Task<RelationalOutcome> GetSchemaAsync(string objCode, CancellationToken cancellationToken = default)
        {
            return new RelationalOutcome { Data = await this.SelectAsync("budget.add_props_schema", 2, cancellationToken, ("obj_code", objCode)).ConfigureAwait(false) };
        }

        /// <summary>
        /// Gives each record of the links the values of the properties (by name).
        /// </summary>
        public async Task<QueryResult> SaveAdditionalPropsAsync(string objCode, List<string> links, SerializableStringDictionary parameters,
            CancellationToken cancellationToken = default)
        {
            var count = 0;
            foreach (var pair in parameters ?? new SerializableStringDictionary())
            {
                var changed = await this.SelectTableAsync("budget.add_attr_set", cancellationToken, ("obj_code", objCode), ("links", BudgetCommands.Links(links)),
                    ("name", pair.Key), ("value", pair.Value)).ConfigureAwait(false);
                count += changed.Rows.Count;
            }
            return new QueryResult(0, Convert.ToString(count));
        }
    }
}
