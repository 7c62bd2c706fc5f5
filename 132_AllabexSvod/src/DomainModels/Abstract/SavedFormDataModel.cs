using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// The dictionaries the lists of saved reports of several data bases are read with.
    /// </summary>
    public static class SavedFormDataModel
    {
        /// <summary>
        /// The report forms of the data bases <paramref name="dataSources"/> (by their link) in one table,
        /// each with the link of the data base it came from (LINK_DATABASE); the forms of the codes
        /// <paramref name="formCodes"/> only (null: all of them).
        /// </summary>
        public static DataTable GetFormsDictionary(IBackgroundHandler bgHandler, IDictionary<int, DataSource> dataSources, List<string> formCodes)
        {
            DataTable result = null;
            foreach (var source in dataSources ?? new Dictionary<int, DataSource>())
            {
                var forms = LoadDataModel2.GetDictForms(bgHandler, null, new LoadDataContext2(source.Value, false));
                if (!forms.Columns.Contains("LINK_DATABASE"))
                    forms.Columns.Add("LINK_DATABASE", typeof(int));
                if (result == null)
                    result = forms.Clone();
                foreach (DataRow row in forms.Rows)
                {
                    if (formCodes != null && !formCodes.Contains(row["FORM_CODE"] as string))
                        continue;
                    row["LINK_DATABASE"] = source.Key;
                    result.ImportRow(row);
                }
            }
            return result ?? new DataTable();
        }
    }
}
