namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// The actions of a navigation item as bits of its access (<see cref="INavigationItem.Access"/>).
    /// </summary>
    public static class NavigationAction
    {
        /// <summary>The item makes a new record (new objects may be made).</summary>
        public const int CreateValueAction = (int)AccessMask.N;

        /// <summary>The item changes a record (the item may be modified).</summary>
        public const int EditAction = (int)AccessMask.M;
    }
}
