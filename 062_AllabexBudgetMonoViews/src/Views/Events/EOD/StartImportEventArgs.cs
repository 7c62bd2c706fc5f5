using System;
using System.Collections.Generic;

namespace Allabex.Core.Views.Events.EOD
{
    /// <summary>
    /// The import of electronic documents is to start: the files chosen, whether their list is shown,
    /// and whether the import goes on from a former one.
    /// </summary>
    public class StartImportEventArgs : EventArgs
    {
        public StartImportEventArgs(List<string> fileNames, bool showList, bool continueImport)
        {
            FileNames = fileNames;
            ShowList = showList;
            ContinueImport = continueImport;
        }

        public List<string> FileNames { get; private set; }

        public bool ShowList { get; private set; }

        public bool ContinueImport { get; private set; }
    }
}
