using System;

namespace Allabex.Svod.Utils
{
    /// <summary>One column of a table's entity schema: its name and the type of its values.</summary>
    public class EntitySchemaElement
    {
        public EntitySchemaElement(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public Type Type { get; }
    }
}
