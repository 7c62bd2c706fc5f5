using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.CalculateOptions
{
    /// <summary>
    /// The model of a calculation rule.
    /// </summary>
    public class CalculateRuleModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>The group of the saved rule is brought up to date.</summary>
        public void ModifyGroup()
        {
            throw new System.NotSupportedException("How a calculation rule's group follows the saved rule is shown in no part.");
        }
    }
}
