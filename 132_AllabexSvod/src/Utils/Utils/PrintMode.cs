namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// What a print of saved forms does with the documents it builds.
    /// </summary>
    public enum PrintMode
    {
        /// <summary>As the print options say.</summary>
        Default,
        /// <summary>Send to the printer.</summary>
        PRINT,
        /// <summary>Show the document.</summary>
        Preview,
        /// <summary>Ask the printer first.</summary>
        PrintDialog,
        /// <summary>Save the files.</summary>
        Save,
        /// <summary>Put the files into the file archive.</summary>
        ToFileArchive,
        /// <summary>Save as an Excel workbook.</summary>
        AsXls,
        /// <summary>Batch export of many forms.</summary>
        Batch,
        /// <summary>JSON for the electronic archive.</summary>
        FOR_EARCHIVE_JSON
    }
}
