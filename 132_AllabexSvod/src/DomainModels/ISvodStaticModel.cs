using Allabex.Core.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// A model <see cref="SvodStaticModelProvider"/> makes: it is given the data source and the
    /// identifier of what it works on.
    /// </summary>
    public interface ISvodStaticModel
    {
        void Initialize(DataSource dataSource, IOutcomeIdentifier identifier);
    }
}
