namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// A record of an open list by its close code value (or its unique close code value).
    /// </summary>
    public class ListGetRecIdRequestDto : ListCacheRequestDto
    {
        public int? ccValue { get; set; }

        public string ccuValue { get; set; }
    }
}
