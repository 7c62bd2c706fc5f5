using System;
using Allabex.Core.Collections;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the report table analysis view opens with.
    /// </summary>
    public class ReportTableAnalysisViewState : IViewState
    {
        public DateTime Date { get; set; }

        /// <summary>The table the analysis is opened for.</summary>
        public Allabex.Svod.Utils.Structures.TableDescriptionCollection.TableDescription ActiveTable { get; set; }

        public string ActiveRowCode { get; set; }

        public SerializableDictionary<int, string> SidewallFilters { get; set; }

        public string ActiveGroupCode { get; set; }

        public SerializableDictionary<int, string> GroupFilters { get; set; }
    }
}
