using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the regulatory acts of the forms 6 and 7 (order 243n; the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class DictionaryNPAForm6_7_243NModel : BaseDictionaryModel
    {
        public DictionaryNPAForm6_7_243NModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The columns of the list's records that the pickers fill.</summary>
        public static class CommonConstants
        {
            public const string COLUMN_NAME_LINK_BUDGET = "LINK_BUDGET";
            public const string COLUMN_NAME_NPA_BUDGET = "NPA_BUDGET";
            public const string COLUMN_NAME_LINK_ORGANIZATION = "LINK_ORGANIZATION";
            public const string COLUMN_NAME_NPA_ORGANIZATION = "NPA_ORGANIZATION";
            public const string COLUMN_NAME_LINK_FORM = "LINK_FORM";
            public const string COLUMN_NAME_NPA_FORM = "NPA_FORM";
        }
    }
}
