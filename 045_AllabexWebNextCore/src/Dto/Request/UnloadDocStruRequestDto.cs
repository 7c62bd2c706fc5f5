using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request to unload the structure of documents: the links of their objects.
    /// </summary>
    public class UnloadDocStruRequestDto
    {
        [Required]
        public List<string> objectLinks { get; set; }
    }
}
