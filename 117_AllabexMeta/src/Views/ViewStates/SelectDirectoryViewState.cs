using Allabex.Core.Views.ViewStates;

namespace Allabex.Meta.Views.ViewStates
{
    /// <summary>
    /// What the folder question shows: its caption and question, the folder it starts from and the
    /// template of the file name.
    /// </summary>
    public class SelectDirectoryViewState : IViewState
    {
        public string Caption { get; set; }

        public string Question { get; set; }

        public string InitDirectory { get; set; }

        public string NameTemplate { get; set; }
    }
}
