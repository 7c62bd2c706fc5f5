namespace Allabex.TaskSchedulerService.Common.Requests
{
    /// <summary>
    /// Nodes to move into another category.
    /// </summary>
    public class ChangeCategoryRequest
    {
        public int[] NodeLinks { get; set; }

        /// <summary>Link of the category the nodes move into.</summary>
        public int ParentLink { get; set; }
    }
}
