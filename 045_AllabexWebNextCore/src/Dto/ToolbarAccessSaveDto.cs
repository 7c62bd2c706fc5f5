namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// One toolbar item of a toolbar access save: its code and whether access to it is given.
    /// </summary>
    public class ToolbarAccessSaveDto
    {
        public string Code { get; set; }

        public bool Checked { get; set; }
    }
}
