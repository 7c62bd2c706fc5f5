using Allabex.Core.Data;

namespace Allabex.SMEV.DomainModels.Web
{
    /// <summary>
    /// Фабрика Web клиента
    /// </summary>
    /// <param name="dataSource">Источник данных</param>
    /// <returns>Web клиент</returns>
    public delegate KSWebClient KSWebClientFactory(DataSource dataSource);
}
