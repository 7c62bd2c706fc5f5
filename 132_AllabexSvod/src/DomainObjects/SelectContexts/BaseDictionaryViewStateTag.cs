using System.Collections.Generic;

namespace Allabex.Svod.DomainObjects.SelectContexts
{
    /// <summary>
    /// What a dictionary opened to pick records from is narrowed to: the records already taken
    /// (<see cref="Links"/>), a plain filter on its rows, one record or several
    /// (<see cref="MultySelect"/>), and the view it was opened from.
    /// </summary>
    public class BaseDictionaryViewStateTag
    {
        public BaseDictionaryViewStateTag()
        {
        }

        public BaseDictionaryViewStateTag(List<int> links)
        {
            Links = links;
        }

        public List<int> Links { get; set; }

        public string PlainFilter { get; set; }

        public bool MultySelect { get; set; } = true;

        public string ParentViewID { get; set; }
    }
}
