using System;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// An error to find in the application's log: the day of its log file and its id.
    /// </summary>
    public class ErrorInfoFinderRequestDto
    {
        public DateTime? date { get; set; }

        public string id { get; set; }
    }
}
