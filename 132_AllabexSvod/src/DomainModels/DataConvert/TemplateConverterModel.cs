using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.DataConvert
{
    /// <summary>
    /// The model of the converter of the control-sum templates.
    /// </summary>
    public class TemplateConverterModel : ISimpleModel
    {
        /// <summary>
        /// The state of a template in the converter's list (its STATUS column).
        /// </summary>
        public enum ConvertStatus
        {
            /// <summary>The template has its script and can be converted.</summary>
            OK,

            /// <summary>The converted file is there already.</summary>
            CONVERTED,

            /// <summary>No script for the template was found.</summary>
            SCRIPT_IS_NOT_FOUND,

            /// <summary>The conversion failed.</summary>
            ERROR
        }

        public DataSource DataSource { get; set; }

        /// <summary>The connection settings of the data source the model works on.</summary>
        public Allabex.DbClient.ConnectionSettings ConnectionSettings
        {
            get { return DataSource != null ? DataSource.ConnectionSettings : null; }
        }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The records of the interpreter of the old templates (PRINT_XLT: the template, PRINT_BAS: its script).</summary>
        public System.Data.DataTable SvodKSTemplateList
        {
            get { throw new System.NotSupportedException("Where the records of the interpreter of the old templates are kept is shown in no part."); }
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
