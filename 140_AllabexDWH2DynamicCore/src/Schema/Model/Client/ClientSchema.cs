namespace Allabex.DWH2.Dynamic.Core.Schema.Model.Client
{
    /// <summary>
    /// The client description of a schema: the table its records are stored in.
    /// </summary>
    public class ClientSchema
    {
        public ClientSchema(string dynamicDataTable)
        {
            DynamicDataTable = dynamicDataTable;
        }

        /// <summary>
        /// Table holding the schema's records.
        /// </summary>
        public string DynamicDataTable { get; }
    }
}
