namespace Allabex.WebNext.Core.Dto.Response
{
    /// <summary>
    /// A successful answer with its data.
    /// </summary>
    public class OkResponseDto<T>
    {
        public OkResponseDto(T data)
        {
            this.data = data;
        }

        public bool success => true;

        public T data { get; }
    }
}
