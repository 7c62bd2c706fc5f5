/*
 * Extends the success flag with a payload of any type T.
 */
namespace Allabex.WebNext.Core
{
    public class CommonResponseWithDataDto<T> : CommonResponseDto
    {
        public T data;
    }
}
