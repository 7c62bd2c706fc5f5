namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// Format a saved form is exported in: the internal format of the program, its control sums, a text,
    /// a spreadsheet, XML (plain, for the electronic signature in its two versions, for SBIS).
    /// </summary>
    public enum SavedFormExportFormatType : byte
    {
        Undefined = 0,
        InternalFormat,
        SvodKS,
        Txt,
        Xlsx,
        Xml,
        XmlEds,
        XmlEds20,
        SbisXml
    }
}
