using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.DataConvert
{
    /// <summary>
    /// The model of the conversion settings of a form.
    /// </summary>
    public class FormConvertSettingsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The conversion settings of the forms (table 0: the forms, by LINK_FORM).</summary>
        public RelationalOutcome Outcome { get; set; }

        /// <summary>Reads the conversion settings of the form <paramref name="formLink"/>.</summary>
        public void LoadFormConvertDetails(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, int formLink)
        {
            throw new System.NotSupportedException("Where the conversion settings of a form are kept is shown in no part.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
