using System.Data;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the edit view opens with.
    /// </summary>
    public class EditViewState : IViewState
    {
        public EditViewState(DataRow currentGroup)
        {
            CurrentGroup = currentGroup;
        }

        public DataRow CurrentGroup { get; set; }
    }
}
