namespace Allabex.WebNext.TaskScheduler.Dto.Requests
{
    /// <summary>
    /// A category of the scheduler and a task in it, by their links (0 for none).
    /// </summary>
    public class LoadTaskParametersRequestDto
    {
        public int CategoryLink { get; set; }

        public int TaskLink { get; set; }
    }
}
