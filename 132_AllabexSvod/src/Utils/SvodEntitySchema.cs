using System.Data;

namespace Allabex.Svod.Utils
{
    /// <summary>Tables and data sets shaped by entity schemas.</summary>
    public static class SvodEntitySchema
    {
        /// <summary>
        /// Gives <paramref name="table"/> the columns of <paramref name="schema"/> it lacks, in the schema's order and with
        /// the schema's types; the columns it has are left as they are.
        /// </summary>
        public static void ApplyEntitySchema(DataTable table, TableEntitySchema schema)
        {
            foreach (var element in schema)
            {
                if (!table.Columns.Contains(element.Name))
                    table.Columns.Add(element.Name, element.Type);
            }
        }

        /// <summary>
        /// A data set with the tables of the schema of the entity <paramref name="entityID"/>. The schemas of the entities
        /// are shown in no part, so this refuses.
        /// </summary>
        public static DataSet CreateDataSetByEntitySchema(string entityID)
        {
            throw new System.NotSupportedException("The schema of the entity " + entityID + " (its tables and columns) is shown in no part.");
        }
    }
}
