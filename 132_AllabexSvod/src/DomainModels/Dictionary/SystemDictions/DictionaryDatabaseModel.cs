using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the databases (entity DICTIONARY_DATABASE): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_DATABASE")]
    public class DictionaryDatabaseModel : BaseDictionaryModel
    {
        public DictionaryDatabaseModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>
        /// The external databases of <paramref name="dataSource"/> (dbo.get_external_sources, as
        /// <see cref="SvodDataSourcesMap.GetExternalSourcesAsync"/> gives them: reached with the settings of
        /// <paramref name="connection"/>, the connection of <paramref name="dataSource"/>).
        /// </summary>
        public static List<Allabex.Core.Data.DataSource> GetExternalDataSourcesList(Allabex.Core.Multithreading.IBackgroundHandler bgHandler,
            Allabex.Core.Data.DataSource dataSource, Allabex.DbClient.ConnectionSettings connection)
        {
            return SvodDataSourcesMap.GetExternalSourcesAsync(dataSource).GetAwaiter().GetResult().Sources;
        }
    }
}
