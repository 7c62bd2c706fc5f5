namespace Allabex.Core.Views.Controls
{
    /// <summary>
    /// A control that keeps its settings (column widths, splitter positions ...) per user.
    /// </summary>
    public interface IProfileControl
    {
        bool ProfileEnabled { get; set; }

        void LoadProfile();

        void SaveProfile();

        void ClearProfile();
    }
}
