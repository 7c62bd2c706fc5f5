/*
 * Request bodies for grid import and export, both keyed by a GridPrintIdentifier; import adds a
 * file name and uid, and dictionary lookups take an object code and alias.
 */
using Allabex.WebNext.GZ.Models.GridImport;

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GridImportRequestDto
    {
        public GridPrintIdentifier identifier;
        public string filename;
        public string uid;
    }
    
    public class GridExportRequestDto
    {
        public GridPrintIdentifier identifier;
    }
    
    public class GridDictionaryValuesRequestDto
    {
        public string objectCode;
        public string alias;
    }
}
