/*
 * Holds a single success flag that other response types inherit.
 */
namespace Allabex.WebNext.Core
{
    public class CommonResponseDto
    {
        public bool success;
    }
}
