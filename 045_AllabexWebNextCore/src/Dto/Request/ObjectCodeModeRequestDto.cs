namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request that names an object by its code and a mode (a name of the mode's enumeration; empty
    /// for the user's default).
    /// </summary>
    public class ObjectCodeModeRequestDto
    {
        public string objCode { get; set; }

        public string mode { get; set; }
    }
}
