namespace Allabex.Core.DomainObjects.LocalItems
{
    /// <summary>
    /// A database server used on this computer, of a kind of data source (the number of its
    /// DataSourceTypes value).
    /// </summary>
    public class LocalDbServer : LocalItem
    {
        public int DataSourceType { get; set; }

        public override string Key
        {
            get { return DataSourceType + ":" + Name; }
        }
    }
}
