namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Indicates a direction in which an item should be navigated to.
    /// </summary>
    public enum MonoAccessibleNavigation
    {
        /// <summary>
        /// Values start at 1; zero is not a defined direction.
        /// </summary>
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
        Next = 5,
        Previous = 6,
        FirstChild = 7,
        LastChild = 8
    }
}
