using Allabex.Core.Collections;
using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user has selected rows of the view: <see cref="Rows"/> (field name to value each).
    /// </summary>
    public class SelectedViewEventArgs : ViewEventArgs
    {
        public SelectedViewEventArgs(IOutcomeInfo outcomeInfo, DictionaryList rows)
            : base(outcomeInfo)
        {
            Rows = rows;
        }

        public DictionaryList Rows { get; private set; }
    }
}
