using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Utils
{
    /// <summary>
    /// Compares the data of two saved reports of a data source.
    /// </summary>
    public class SavedFormDataComparer
    {
        private readonly DataSource m_dataSource;

        public SavedFormDataComparer(DataSource dataSource)
        {
            m_dataSource = dataSource;
        }

        /// <summary>The differences of the data of the two reports, one row each (none: their data agree).</summary>
        public List<object[]> Compare(SavedFormOpenInfo first, SavedFormOpenInfo second)
        {
            throw new System.NotSupportedException("The comparison of the data of two reports is shown in no part");
        }
    }
}
