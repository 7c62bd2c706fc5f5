using Newtonsoft.Json.Converters;

namespace Allabex.Json.Converters.Dataset
{
    /// <summary>
    /// Writes a DataSet as an object of its tables, each an array of row objects, and reads it
    /// back.
    /// </summary>
    public class JsonDataSetConverter : DataSetConverter
    {
    }
}
