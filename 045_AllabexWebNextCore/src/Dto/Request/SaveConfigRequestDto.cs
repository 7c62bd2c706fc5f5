using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Settings of the application's configuration to save, by name.
    /// </summary>
    public class SaveConfigRequestDto
    {
        public Dictionary<string, string> data { get; set; }
    }
}
