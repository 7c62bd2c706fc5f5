using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.Utils.Constants;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The rows of the universal dictionaries as the screens take them: a dictionary's rows (dbo.unidict_row_get) read once
    /// per screen and kept in the screen's set of dictionaries, and the removal of a row from a dictionary's rows.
    /// </summary>
    public static class UniDictModel
    {
        /// <summary>
        /// The rows of the dictionary <paramref name="dictionLink"/> as a data set of one table (<see cref="UniDictItemSelectIdentifier.UniDictTable"/>):
        /// those kept in <paramref name="dictionaries"/>, else read and kept there.
        /// </summary>
        public static DataSet LoadDictionary(IBackgroundHandler bgHandler, DataSource dataSource, Dictionary<int, DataTable> dictionaries, int dictionLink)
        {
            if (!dictionaries.TryGetValue(dictionLink, out DataTable rows))
            {
                rows = new LoadDataProxy().GetDataTableAsync(dataSource, new LoadDataIdentifier
                {
                    StoredProcedure = "dbo.unidict_row_get",
                    StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_link_diction", dictionLink.ToString() } }
                }, default, true).GetAwaiter().GetResult();
                rows.TableName = UniDictItemSelectIdentifier.UniDictTable;
                dictionaries[dictionLink] = rows;
            }
            var data = new DataSet();
            data.Tables.Add(rows.Copy());
            return data;
        }

        /// <summary>
        /// The rows of the dictionary <paramref name="dictionLink"/> as <see cref="LoadDictionary(IBackgroundHandler, DataSource, Dictionary{int, DataTable}, int)"/>
        /// gives them, kept in <paramref name="dictionaries"/> (null: read anew and kept nowhere).
        /// </summary>
        public static DataSet GetData(IBackgroundHandler bgHandler, DataSource dataSource, int dictionLink, Dictionary<int, DataTable> dictionaries)
        {
            return LoadDictionary(bgHandler, dataSource, dictionaries ?? new Dictionary<int, DataTable>(), dictionLink);
        }

        /// <summary>
        /// The rows of the dictionary <paramref name="dictionLink"/> as the overload without a filter gives them. A filter of the
        /// dictionary's structure is shown in no part, so only none (null) is taken.
        /// </summary>
        public static DataSet LoadDictionary(IBackgroundHandler bgHandler, DataSource dataSource, Dictionary<int, DataTable> dictionaries, int dictionLink,
            object structureFilter)
        {
            if (structureFilter != null)
                throw new System.NotSupportedException("A filter of the structure of a universal dictionary is shown in no part.");
            return LoadDictionary(bgHandler, dataSource, dictionaries, dictionLink);
        }

        /// <summary>The rows of the dictionary <paramref name="dictionLink"/> (see the overload with a background handler).</summary>
        public static DataSet LoadDictionary(DataSource dataSource, Dictionary<int, DataTable> dictionaries, int dictionLink)
        {
            return LoadDictionary(null, dataSource, dictionaries, dictionLink);
        }

        /// <summary>The table of the rows of a dictionary read by <see cref="LoadDictionary(DataSource, Dictionary{int, DataTable}, int)"/> (null: none).</summary>
        public static DataTable GetDataTable(DataSet dictionary)
        {
            if (dictionary == null)
                return null;
            return dictionary.Tables.Contains(UniDictItemSelectIdentifier.UniDictTable) ? dictionary.Tables[UniDictItemSelectIdentifier.UniDictTable]
                : dictionary.Tables.Count > 0 ? dictionary.Tables[0] : null;
        }

        /// <summary>Whether the user <paramref name="userLink"/> keeps his filters of the grids of the dictionaries (user option UNIDICT_SAVE_FILTER = 1).</summary>
        public static bool GetUniDictSaveFilterOption(DataSource dataSource, int userLink)
        {
            return LoadDataModel.GetNumericOption(dataSource, "UNIDICT_SAVE_FILTER", userLink) == 1;
        }

        /// <summary>Removes the row <paramref name="dictionRowLink"/> (LINK_DICTION_ROW) from the dictionary's rows (it is deleted on save).</summary>
        public static void DeleteTabDictionRow(DataTable tabDictionRow, int dictionRowLink)
        {
            foreach (DataRow row in tabDictionRow.Select(string.Format("[{0}] = {1}", SvodConstants.LINK_DICTION_ROW, dictionRowLink)))
                row.Delete();
        }
    }
}
