namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request for the registration log report of service modules: their links (comma-separated)
    /// and the code of their object.
    /// </summary>
    public class NrdServiceModuleRequestDto
    {
        public string Links { get; set; }

        public string ObjCode { get; set; }
    }
}
