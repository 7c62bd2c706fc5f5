using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.Utils.Constants;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The list of the universal dictionaries being edited (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class UniDictEditModel : BaseDictionaryModel
    {
        public UniDictEditModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The identifier the list is opened with.</summary>
        public new UniDictEditIdentifier OutcomeIdentifier => Identifier as UniDictEditIdentifier;

        /// <summary>The list is read anew after the next save without errors.</summary>
        public bool ReloadAfterSave { get; set; }

        /// <summary>The structure of the dictionary's code must be read anew.</summary>
        public bool IsStructureDirty { get; set; }

        /// <summary>The versions of the hierarchies of the dictionary's rows must be read anew.</summary>
        public bool IsRowsHierarchyDirty { get; set; }

        /// <summary>The structure of the dictionary's code (its parts).</summary>
        public DataTable TabDictionCodeStructure { get; set; }

        /// <summary>The formulas the code and the name of a row are filled by (table TabCodeNameFormula).</summary>
        public DataSet DictionAutoValue { get; set; }

        /// <summary>The versions of the hierarchies of the dictionary's rows (LINK_HISTORY, DATE ...).</summary>
        public DataTable TabDictionRowHierarchyHistory { get; set; }

        /// <summary>The date the dictionary is shown on (the budget tree in force on it is read).</summary>
        public DateTime? UniDictDate { get; set; }

        /// <summary>The versions of the tree of organisations and budgets (after <see cref="LoadBudgetTree"/>).</summary>
        public DataTable BudgetTreeVersions { get; private set; }

        /// <summary>The nodes of the version of the tree in force on <see cref="UniDictDate"/> (after <see cref="LoadBudgetTree"/>).</summary>
        public DataTable Tree { get; private set; }

        /// <summary>
        /// Reads the versions of the tree of organisations and budgets and the nodes of the one in force on <see cref="UniDictDate"/>
        /// that the user has rights on.
        /// </summary>
        public void LoadBudgetTree(IBackgroundHandler bgHandler)
        {
            var context = new LoadDataContext2(DataSource, false);
            BudgetTreeVersions = LoadDataModel2.GetBudgetTreeVersionsList(bgHandler, context);
            var versionLink = BudgetHierarchyModel2.GetHistoryLink(BudgetTreeVersions, UniDictDate.Value);
            Tree = LoadDataModel2.GetBudgetTreeForUser(bgHandler, versionLink, context);
        }

        /// <summary>The name of the local table that holds the hierarchy of the rows of the version <paramref name="historyLink"/>.</summary>
        public string GetRowsHierarchyTableName(int historyLink)
        {
            return "TabDictionRowHierarchy_" + historyLink.ToString(CultureInfo.InvariantCulture).Replace("-", "n");
        }

        /// <summary>
        /// Writes the list of the universal dictionaries (LINK_DICTION, CODE, NAME_SHORT: the name) into the table dict_list of the
        /// local database of the list, unless it is there already (the local scripts read the names of the dictionaries from it).
        /// </summary>
        public void TryLoadDictionList(IBackgroundHandler bgHandler)
        {
            var tables = LocalDbUtils.ExecuteLocalDbQuery(bgHandler, LocalDbOutcome.PagingFileName,
                "select * from [sqlite_master] where [type]='table' and [name] = 'dict_list'");
            if (tables.Tables.Count > 0 && tables.Tables[0].Rows.Count > 0)
                return;
            var list = LoadDataModel2.GetUniDictList(bgHandler, new LoadDataContext2(DataSource, false));
            list.Columns["NAME"].ColumnName = "NAME_SHORT";
            LocalDbUtils.WriteTableToLocalBase(bgHandler, new LocalDbTableWriteContext
            {
                Data = list,
                LocalDbPath = LocalDbOutcome.PagingFileName,
                TableName = "dict_list"
            });
        }

        /// <summary>Adds the dictionary <paramref name="dictionary"/> the user picked as a part of the structure of the dictionary's code.</summary>
        public void AddDictToCodeStructure(Dictionary<string, object> dictionary)
        {
            throw new NotSupportedException("The structure of the code of a universal dictionary is shown in no part.");
        }

        /// <summary>Builds the dictionary (its rows as they stand on the dictionary's date).</summary>
        public void BuildDiction(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("How a universal dictionary is built from its rows and their history is shown in no part.");
        }

        /// <summary>Gives the rows <paramref name="links"/> (row, version) the values <paramref name="data"/> at once.</summary>
        public void GroupEdit(List<KeyValuePair<int, int?>> links, Allabex.Core.Collections.SerializableDictionary<string> data)
        {
            throw new NotSupportedException("How the rows of a universal dictionary and their versions are edited together is shown in no part.");
        }

        /// <summary>Closes the codes of the rows <paramref name="data"/>.</summary>
        public void CloseCodes(IBackgroundHandler bgHandler, DataTable data)
        {
            throw new NotSupportedException("How the codes of a universal dictionary are closed is shown in no part.");
        }

        /// <summary>The description (row of <see cref="TabDictionRowHierarchyHistory"/>) of the version <paramref name="historyLink"/>; null: none.</summary>
        public DataRow GetRowsHierarchyHistoryDescription(int historyLink)
        {
            return TabDictionRowHierarchyHistory?.Select(string.Format("[{0}] = {1}", SvodConstants.LINK_HISTORY, historyLink)).FirstOrDefault();
        }
    }
}
