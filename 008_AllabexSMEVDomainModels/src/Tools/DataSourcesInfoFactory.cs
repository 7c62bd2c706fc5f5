namespace Allabex.SMEV.DomainModels.Tools
{
    /// <summary>
    /// Фабрика информации об источниках данный
    /// </summary>
    public delegate IDataSourcesInfo DataSourcesInfoFactory();
}
