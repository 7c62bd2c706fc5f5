namespace Allabex.Core.Tracker
{
    /// <summary>
    /// The page of a list asked of the issue tracker (as made: the tracker's default page).
    /// </summary>
    public class ListPagingOptions
    {
    }
}
