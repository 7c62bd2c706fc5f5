namespace Allabex.Core.DomainObjects.LocalItems
{
    /// <summary>
    /// An item the user used before (a user, server or database), remembered on this computer.
    /// </summary>
    public abstract class LocalItem
    {
        public string Name { get; set; }

        /// <summary>
        /// Two items with the same key are the same item.
        /// </summary>
        public virtual string Key
        {
            get { return Name; }
        }
    }
}
