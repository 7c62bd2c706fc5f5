namespace Allabex.Reports.Service.BackgroundTasks
{
    /// <summary>
    /// Answer of the print task service to a new task: the id its result is later asked by.
    /// </summary>
    public class CreatePrintTaskResponse
    {
        public string TaskId { get; set; }
    }
}
