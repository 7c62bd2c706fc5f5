namespace Allabex.Meta.Views
{
    /// <summary>
    /// The list of the server's jobs.
    /// </summary>
    public interface IServerJobsListView : IDocumentListView
    {
    }
}
