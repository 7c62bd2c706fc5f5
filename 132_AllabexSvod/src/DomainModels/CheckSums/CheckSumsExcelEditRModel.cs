using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Utilities.Serialization;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.CheckSums
{
    /// <summary>
    /// The model of the editing of a group's control-sum rules by rows in a spreadsheet.
    /// </summary>
    public class CheckSumsExcelEditRModel : ISimpleModel
    {
        public CheckSumsExcelEditRModel()
        {
        }

        public CheckSumsExcelEditRModel(CheckSumsExcelEditRIdentifier identifier)
        {
            OutcomeIdentifier = identifier;
        }

        /// <summary>The group whose rules are edited.</summary>
        public CheckSumsExcelEditRIdentifier OutcomeIdentifier { get; set; }

        /// <summary>The form of the group (dbo.check_sum_group_get; null when the group has none or is not found).</summary>
        public int? FormLink
        {
            get
            {
                var group = new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
                {
                    StoredProcedure = "dbo.check_sum_group_get",
                    StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_link_group", OutcomeIdentifier.GroupLink } }
                }).GetAwaiter().GetResult();
                if (group.Rows.Count == 0 || group.Rows[0]["link_form"] == System.DBNull.Value)
                    return null;
                return System.Convert.ToInt32(group.Rows[0]["link_form"]);
            }
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
