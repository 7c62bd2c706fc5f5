namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request that names an object by its code.
    /// </summary>
    public class ObjCodeRequestDto
    {
        public string objCode { get; set; }
    }
}
