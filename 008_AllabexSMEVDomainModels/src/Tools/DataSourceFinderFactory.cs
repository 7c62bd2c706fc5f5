namespace Allabex.SMEV.DomainModels.Tools
{
    /// <summary>
    /// Фабрика поиска источника данных
    /// </summary>
    public delegate DataSourceFinder DataSourceFinderFactory();
}
