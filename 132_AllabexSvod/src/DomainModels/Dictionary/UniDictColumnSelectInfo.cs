using System.Collections.Generic;
using System.Data;

namespace Allabex.Svod.DomainModels.Dictionary
{
    /// <summary>
    /// What the screen of the choice of a universal dictionary's columns has loaded: the columns of
    /// each dictionary by its link.
    /// </summary>
    public class UniDictColumnSelectInfo : Allabex.Core.Views.Objects.BaseViewableOutcomeInfo
    {
        public Dictionary<int, DataTable> Columns { get; } = new Dictionary<int, DataTable>();
    }
}
