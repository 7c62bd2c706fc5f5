namespace Allabex.Smeta.DomainObjects
{
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Allabex.Core.DomainObjects.Abstract.Adapters;

    /// <summary>
    /// Класс информации о созранении любых изменений в DataSet'e
    /// </summary>
    public record DataSetChanges(System.Data.DataSet DataSet) : ISavingChanges { }
}
