using Allabex.Core.Data;

namespace Allabex.FileArchive.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The add-in extension of the electronic archive (the e-cards module), as the Svod screens and tasks ask the
    /// add-in host for it.
    /// </summary>
    public interface IEcardsExtension
    {
        /// <summary>The data source of the archive; null when the current user cannot use the archive.</summary>
        DataSource GetDataSource();
    }
}
