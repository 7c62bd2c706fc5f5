using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary
{
    /// <summary>
    /// The list of an additional dictionary (the entity it is opened with): the records of the
    /// base dictionary list; the HTML templates the control-sum views load.
    /// </summary>
    public class BaseDictionaryModel2 : BaseDictionaryModel
    {
        public BaseDictionaryModel2(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>
        /// Synchronises the system dictionaries with the universal dictionaries; which records the
        /// two share, no file shows.
        /// </summary>
        public static void SynchronizeWithUniDict(DataSource dataSource)
        {
            throw new NotSupportedException("Which records the system dictionaries share with the universal dictionaries is not known");
        }

        /// <summary>The content of the HTML template of the code (dbo.html_template_get; null: none).</summary>
        public static string GetHtmlTemplateFileContent(DataSource dataSource, string code)
        {
            var table = new LoadDataProxy().GetDataTableAsync(dataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.html_template_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_code", code } }
            }).GetAwaiter().GetResult();
            return table.Rows.Count == 0 || table.Rows[0]["content"] is DBNull ? null : (string)table.Rows[0]["content"];
        }
    }
}
