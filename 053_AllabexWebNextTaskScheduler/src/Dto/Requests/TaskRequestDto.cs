namespace Allabex.WebNext.TaskScheduler.Dto.Requests
{
    /// <summary>
    /// A task of the scheduler, by its link.
    /// </summary>
    public class TaskRequestDto
    {
        public int TaskLink { get; set; }
    }
}
