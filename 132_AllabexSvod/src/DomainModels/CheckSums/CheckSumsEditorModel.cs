using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.CheckSums
{
    /// <summary>
    /// The model of the editor of one control-sum rule: its parts, their order and the form structures they name.
    /// </summary>
    public class CheckSumsEditorModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The structures of the forms the rule names, by the form's link (read once each).</summary>
        public Dictionary<int, DataSet> FormStructures { get; } = new Dictionary<int, DataSet>();

        /// <summary>The descriptions of the forms the rule names (their rows of the dictionary of forms), by the form's link.</summary>
        public Dictionary<int, DataRow> FormDescriptions { get; } = new Dictionary<int, DataRow>();

        /// <summary>
        /// Whether <paramref name="code"/> is the code of a row of the universal dictionary <paramref name="dictionLink"/>
        /// (dbo.unidict_row_get); <paramref name="dictionRowLink"/> is that row's link (0: none).
        /// </summary>
        public bool ValidateRowCode(IBackgroundHandler bgHandler, int dictionLink, string code, out int dictionRowLink)
        {
            var rows = new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.unidict_row_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_link_diction", dictionLink.ToString() } }
            }, default, true).GetAwaiter().GetResult();
            var row = rows.Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals(Convert.ToString(r["code"]), code, StringComparison.Ordinal));
            dictionRowLink = row != null ? Convert.ToInt32(row["link_diction_row"]) : 0;
            return row != null;
        }

        /// <summary>The rule being edited (its table tabRule and the tables of its parts).</summary>
        public RelationalOutcome Outcome { get; set; }

        /// <summary>Changes the item of the part <paramref name="part"/> of the rule to the term <paramref name="termDescription"/>.</summary>
        public void ModifyPartItem(object part, string termDescription, object partItemColumns)
        {
            throw new NotSupportedException("How the parts of a control-sum rule are laid out is shown in no part.");
        }

        /// <summary>Deletes the items <paramref name="links"/> of the parts of the rule.</summary>
        public void DeletePartItem(List<int> links)
        {
            throw new NotSupportedException("How the parts of a control-sum rule are laid out is shown in no part.");
        }

        /// <summary>Moves the item <paramref name="rowLink"/> of the rows of kind <paramref name="rowType"/> up by one.</summary>
        public void MoveUp(byte rowType, int rowLink)
        {
            throw new NotSupportedException("How the parts of a control-sum rule are laid out is shown in no part.");
        }

        /// <summary>Moves the item <paramref name="rowLink"/> of the rows of kind <paramref name="rowType"/> down by one.</summary>
        public void MoveDown(byte rowType, int rowLink)
        {
            throw new NotSupportedException("How the parts of a control-sum rule are laid out is shown in no part.");
        }

        /// <summary>
        /// Copies the item <paramref name="rowLink"/> of the rows of kind <paramref name="rowType"/> into the part
        /// <paramref name="part"/>, or (part null) with the sidewall row <paramref name="linkDictionRowSidewall"/>, <paramref name="codeSidewall"/>.
        /// </summary>
        public void CopyPartItem(object rowType, int rowLink, object part, int? linkDictionRowSidewall = null, object codeSidewall = null)
        {
            throw new NotSupportedException("How the parts of a control-sum rule are laid out is shown in no part.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
