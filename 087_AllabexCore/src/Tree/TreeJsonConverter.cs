/*
 * Writes any tree as nested JSON arrays and reads such arrays back into a new NodeTree. Each node
 * becomes an object with a data property, written by the caller's serializer, and a children
 * property holding an array of the same form, so an empty tree is written as []. The converter is
 * not generic, so the public methods find the tree's item type by reflection and call the generic
 * private methods with it.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Allabex.Core.Tree
{
    /// <summary>
    /// Writes a tree (<see cref="ITree{T}"/>) as JSON without its parent links: a list of nodes, each
    /// an object with its data and its children (a list of the same kind); reads it back into a
    /// <see cref="NodeTree{T}"/>.
    /// </summary>
    public class TreeJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // True for any type that is, or implements, ITree of some item type.
            return ItemType(objectType) != null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The item type of the value's own runtime type picks which WriteTree to call.
            GetType().GetMethod(nameof(WriteTree), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(ItemType(value.GetType()))
                .Invoke(null, new[] { writer, value, serializer });
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null reads as a null tree; any other token must start an array, or
            // JArray.Load throws.
            if (reader.TokenType == JsonToken.Null)
                return null;
            return GetType().GetMethod(nameof(ReadTree), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(ItemType(objectType))
                .Invoke(null, new object[] { JArray.Load(reader), serializer });
        }

        private static void WriteTree<T>(JsonWriter writer, ITree<T> tree, JsonSerializer serializer)
        {
            WriteNodes(writer, tree.DirectChildren, serializer);
        }

        private static void WriteNodes<T>(JsonWriter writer, IEnumerableCollectionPair<T> nodes, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            foreach (var node in nodes.Nodes)
            {
                writer.WriteStartObject();
                // Property names follow the serializer's naming, e.g. "data" under a camel-case
                // resolver.
                writer.WritePropertyName(Name(serializer, "Data"));
                serializer.Serialize(writer, node.Data);
                writer.WritePropertyName(Name(serializer, "Children"));
                WriteNodes(writer, node.DirectChildren, serializer);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
        }

        private static ITree<T> ReadTree<T>(JArray nodes, JsonSerializer serializer)
        {
            var tree = NodeTree<T>.Provider.NewTree();
            ReadNodes(nodes, tree.Root, serializer);
            return tree;
        }

        private static void ReadNodes<T>(JArray nodes, INode<T> parent, JsonSerializer serializer)
        {
            foreach (var node in nodes.OfType<JObject>())
            {
                // Names are matched ignoring case, so names written under any resolver read back.
                // A missing Data gives default(T), and entries that are not objects are skipped.
                var child = parent.AddChild(node.GetValue("Data", StringComparison.OrdinalIgnoreCase) is JToken data ? data.ToObject<T>(serializer) : default(T));
                // A missing Children, or one that is not an array, leaves the node without
                // children.
                if (node.GetValue("Children", StringComparison.OrdinalIgnoreCase) is JArray children)
                    ReadNodes(children, child, serializer);
            }
        }

        private static string Name(JsonSerializer serializer, string name)
        {
            // Other resolvers, or none, leave the name as it is.
            return (serializer.ContractResolver as DefaultContractResolver)?.GetResolvedPropertyName(name) ?? name;
        }

        private static Type ItemType(Type type)
        {
            // The type itself comes first because GetInterfaces on an interface type does not list
            // that type. For example, NodeTree<int> gives int through its ITree<int>, and a type
            // without ITree gives null.
            return new[] { type }.Concat(type.GetInterfaces())
                .FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ITree<>))
                ?.GetGenericArguments()[0];
        }
    }
}
