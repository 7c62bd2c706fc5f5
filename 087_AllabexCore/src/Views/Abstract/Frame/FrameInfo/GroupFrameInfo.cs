namespace Allabex.Core.Views.Abstract.Frame.FrameInfo
{
    /// <summary>
    /// What an explorer-bar group frame shows of its view, and which explorer bar it joins.
    /// </summary>
    public class GroupFrameInfo : FrameInfo
    {
        public ExplorerType ExplorerType { get; set; }
    }
}
