/*
 * Request body with a dispenseKey string and an integer link.
 */
namespace Allabex.WebNext.Core.Dto.Request
{
    public class LoadDispenseRequestDto
    {
        public string dispenseKey;

        public int link;
    }
}
