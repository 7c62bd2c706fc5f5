namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request that names a record of an object by its link, with a value chosen with it.
    /// </summary>
    public class ObjCodeLinkRequestDto
    {
        public string objCode { get; set; }

        public string link { get; set; }

        public string value { get; set; }
    }
}
