using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// The model of a simple presenter: the data source it works on, the entity it stands for and
    /// the saving of its data.
    /// </summary>
    public interface ISimpleModel
    {
        DataSource DataSource { get; }

        EntityIdentifier EntityID { get; }

        /// <summary>Saves the model's data; the answer tells how it went.</summary>
        ISaveResult Save(object saveParameters);
    }
}
