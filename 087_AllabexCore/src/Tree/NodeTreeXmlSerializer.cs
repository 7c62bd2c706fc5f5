/*
 * Turns a tree into nested XML elements and back, with a fresh adapter on each call turning every
 * node's data into text. Writing walks depth first: each node's element holds its data element,
 * then its children's elements, so sibling order is kept. Reading loads the whole document, then
 * builds a new NodeTree of the same shape.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Allabex.Core.Tree
{
    /// <summary>
    /// A tree as XML: a "Tree" element holding a "Node" element per node, nested as the nodes are, each
    /// with its data in a "Data" element written by the adapter.
    /// </summary>
    public static class NodeTreeXmlSerializer
    {
        private const string TREE = "Tree";
        private const string NODE = "Node";
        private const string DATA = "Data";

        public static void XmlSerialize<T, TAdapter>(ITree<T> tree, Stream stream)
            where TAdapter : TreeXmlSerializationAdapter<T>, new()
        {
            var adapter = new TAdapter();
            // With CloseOutput false, the stream stays open for the caller after the writer is
            // disposed at the end of the block.
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CloseOutput = false }))
            {
                writer.WriteStartElement(TREE);
                WriteNodes(writer, adapter, tree.DirectChildren.Nodes);
                writer.WriteEndElement();
            }
        }

        public static ITree<T> XmlDeserialize<T, TAdapter>(XmlReader reader)
            where TAdapter : TreeXmlSerializationAdapter<T>, new()
        {
            var adapter = new TAdapter();
            var tree = NodeTree<T>.Provider.NewTree();
            var document = new XmlDocument();
            document.Load(reader);
            // Only Node elements directly under the root element become top nodes; ReadNode reads
            // the deeper ones.
            foreach (XmlElement element in document.DocumentElement.SelectNodes(NODE))
                ReadNode(adapter, element, tree.AddChild);
            return tree;
        }

        private static void WriteNodes<T>(XmlWriter writer, TreeXmlSerializationAdapter<T> adapter, IEnumerable<INode<T>> nodes)
        {
            foreach (var node in nodes)
            {
                writer.WriteStartElement(NODE);
                writer.WriteStartElement(DATA);
                adapter.WriteData(writer, node.Data);
                writer.WriteEndElement();
                WriteNodes(writer, adapter, node.DirectChildren.Nodes);
                writer.WriteEndElement();
            }
        }

        private static void ReadNode<T>(TreeXmlSerializationAdapter<T> adapter, XmlElement element, System.Func<T, INode<T>> addChild)
        {
            // Each Node element needs a Data element, or element[DATA] is null and this throws.
            // InnerText undoes the escaping done by WriteString, so the adapter gets back the text
            // it wrote.
            var node = addChild(adapter.ReadData(element[DATA].InnerText));
            foreach (XmlElement child in element.SelectNodes(NODE))
                ReadNode(adapter, child, node.AddChild);
        }
    }
}
