using System.Collections.Generic;

namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// What a selecting view gives back: the values of <see cref="Fields"/> of the selected rows.
    /// </summary>
    public class SelectFindContext
    {
        public SelectFindContext()
        {
            Fields = new List<string>();
        }

        public IList<string> Fields { get; set; }

        /// <summary>
        /// More than one row may be selected.
        /// </summary>
        public bool MultiSelect { get; set; }

        /// <summary>
        /// What the caller attaches to the selection.
        /// </summary>
        public object Tag { get; set; }
    }
}
