namespace Allabex.Core
{
    /// <summary>
    /// Kinds of the nodes of the application's trees (<see cref="ILeafBase{T}.NodeType"/>).
    /// </summary>
    public static class NodeType
    {
        /// <summary>An ordinary node.</summary>
        public const int Item = 0;

        /// <summary>A node that stands for a navigation item.</summary>
        public const int NavigationItem = 1;

        /// <summary>A node shown with a check box.</summary>
        public const int Check = 2;
    }
}
