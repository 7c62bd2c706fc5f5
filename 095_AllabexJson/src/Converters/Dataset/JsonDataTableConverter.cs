using Newtonsoft.Json.Converters;

namespace Allabex.Json.Converters.Dataset
{
    /// <summary>
    /// Writes a DataTable as an array of row objects and reads it back.
    /// </summary>
    public class JsonDataTableConverter : DataTableConverter
    {
    }
}
