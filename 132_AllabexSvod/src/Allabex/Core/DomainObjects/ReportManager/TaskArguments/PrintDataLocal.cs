using System;

namespace Allabex.Core.DomainObjects.ReportManager.TaskArguments
{
    /// <summary>
    /// The data of a print read from the local data base of an outcome (its paging file) instead of
    /// data sets handed over.
    /// </summary>
    [Serializable]
    public class PrintDataLocal
    {
        public PrintDataLocal(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>The local data base file of the outcome.</summary>
        public string FileName { get; set; }
    }
}
