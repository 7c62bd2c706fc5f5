/*
 * Reads the description of one form into a data set named FORM_INFO, one table per stored
 * procedure, taking the form from the picked rows; Save writes nothing and returns a new
 * SvodSaveResult.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.CheckSums
{
    /// <summary>
    /// The model of the editor of one control-sum rule (new generation).
    /// </summary>
    public class CheckSumsEditor2Model : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>
        /// The description of the form picked (the first of <paramref name="selectedValues"/>, its LINK_FORM): its tables
        /// (FORM_TABLES, dbo.report_form_tables_get) and its attributes (FORM_ATTRIBUTES, dbo.report_form_attributes_get).
        /// </summary>
        public DataSet ReadFormInfo(DictionaryList selectedValues)
        {
            // Only the first picked row is read, and the cast expects it to be a string-keyed
            // dictionary of values.
            var values = (System.Collections.Generic.IDictionary<string, object>)selectedValues[0];
            // The LINK_FORM key is matched ignoring case; First throws when no key matches.
            var formLink = Convert.ToInt32(values.First(v => string.Equals(v.Key, "LINK_FORM", StringComparison.OrdinalIgnoreCase)).Value);
            var info = new DataSet("FORM_INFO");
            // Each pair is the name of the table, then the procedure that fills it; both
            // procedures get the form link as v_link_form.
            foreach (var part in new[] { new[] { "FORM_TABLES", "dbo.report_form_tables_get" }, new[] { "FORM_ATTRIBUTES", "dbo.report_form_attributes_get" } })
            {
                // Copy gives a table that belongs to no data set, so it can be renamed and added
                // to info.
                var table = new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
                {
                    StoredProcedure = part[1],
                    StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?> { { "v_link_form", formLink } }
                }).GetAwaiter().GetResult().Copy();
                table.TableName = part[0];
                info.Tables.Add(table);
            }
            return info;
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
