using System.Collections.Generic;

namespace Allabex.WebNext.TaskScheduler.Dto.Requests
{
    /// <summary>
    /// Nodes of the scheduler (by link) and the category to move them into.
    /// </summary>
    public class ChangeCategoryRequestDto
    {
        public List<int> Links { get; set; } = new List<int>();

        public int CategoryLink { get; set; }
    }
}
