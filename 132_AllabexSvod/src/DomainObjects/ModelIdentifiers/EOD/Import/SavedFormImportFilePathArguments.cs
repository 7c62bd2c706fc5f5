using System;
using System.Collections.Generic;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import
{
    /// <summary>
    /// The files the user chose for the import of saved reports (<see cref="Pathes"/>) and the
    /// program chosen to unpack them (<see cref="ExeSelector"/>, none: the default).
    /// </summary>
    public class SavedFormImportFilePathArguments : EventArgs
    {
        public List<string> Pathes { get; set; }

        public object ExeSelector { get; set; }
    }
}
