using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Naming of the files built for document exchange: the data columns the marks of the file name
    /// take their values from (mark, column) and the file name template (e.g. "'Вложение'+{link}+'%N'").
    /// </summary>
    [Serializable]
    public class EodParameters
    {
        public Dictionary<string, string> CorrFields { get; set; }

        public string FileShablon { get; set; }
    }
}
