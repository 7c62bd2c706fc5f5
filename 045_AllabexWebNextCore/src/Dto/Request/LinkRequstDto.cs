namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// A record by its link, with the mode of the action.
    /// </summary>
    public class LinkRequstDto
    {
        public string link { get; set; }

        public int mode { get; set; }
    }
}
