using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.CalculateOptions
{
    /// <summary>
    /// The model of the calculation settings of a form.
    /// </summary>
    public class CalculateFormOptSettingsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>The form the settings are for is changed to <paramref name="linkForm"/>.</summary>
        public void SetFormLink(int linkForm)
        {
            throw new System.NotSupportedException("What the form of the calculation settings of a form changes is shown in no part.");
        }

        /// <summary>The row that refers to the saved settings is brought up to date.</summary>
        public void ModifyRefRow()
        {
            throw new System.NotSupportedException("Which row refers to the calculation settings of a form is shown in no part.");
        }
    }
}
