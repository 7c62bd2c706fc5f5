/*
 * News item fields id, theme, body and state, all carried as strings.
 */
namespace Allabex.WebNext.Core.Dto.Request
{
    public class OldNewsRequestDto
    {
        public string id { get; set; }

        public string theme { get; set; }

        public string body { get; set; }

        public string state { get; set; }
    }
}
