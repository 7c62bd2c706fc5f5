using System.ComponentModel.DataAnnotations;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request that names one object by its string id.
    /// </summary>
    public class IdStringRequestDto
    {
        [Required]
        public string id { get; set; }
    }
}
