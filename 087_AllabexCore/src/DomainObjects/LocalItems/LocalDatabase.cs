namespace Allabex.Core.DomainObjects.LocalItems
{
    /// <summary>
    /// A database used on this computer, on its server.
    /// </summary>
    public class LocalDatabase : LocalItem
    {
        public string Server { get; set; }

        public override string Key
        {
            get { return Server + ":" + Name; }
        }
    }
}
