namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request for a branch of a list shown as a tree: the list's cache and the node to expand
    /// ("0" or none for the top).
    /// </summary>
    public class TreeDataRequestDto
    {
        public string cache { get; set; }

        public string linkSelf { get; set; }
    }
}
