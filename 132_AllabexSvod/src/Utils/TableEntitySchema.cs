using System.Collections.Generic;

namespace Allabex.Svod.Utils
{
    /// <summary>The entity schema of a table: its name and its columns (<see cref="EntitySchemaElement"/>), in order.</summary>
    public class TableEntitySchema : List<EntitySchemaElement>
    {
        public TableEntitySchema(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
