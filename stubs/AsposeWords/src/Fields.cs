// Stands in for Aspose.Words (commercial): fields and the range of a document.
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words.Fields
{
    public class Field
    {
        internal Field(FieldRef field)
        {
            Ref = field;
        }

        internal FieldRef Ref { get; }

        public FieldType Type => Ref.Type;

        public string Result => Ref.Result;

        /// <summary>
        /// Returns the code as FieldRef.Find collected it, so the code of any nested field is left
        /// out.
        /// </summary>
        public string GetFieldCode()
        {
            return Ref.Code;
        }

        /// <summary>
        /// Replaces the field with its current result.
        /// </summary>
        public bool Unlink()
        {
            if (!Ref.IsAttached)
                return false;
            Ref.Unlink();
            return true;
        }
    }

    public class FieldCollection : IEnumerable<Field>
    {
        private readonly List<Field> m_fields;

        internal FieldCollection(List<Field> fields)
        {
            m_fields = fields;
        }

        public int Count => m_fields.Count;

        public Field this[int index] => m_fields[index];

        public IEnumerator<Field> GetEnumerator() => m_fields.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Aspose.Words
{
    public class Range
    {
        private readonly Node m_node;

        internal Range(Node node)
        {
            m_node = node;
        }

        public Fields.FieldCollection Fields => new Fields.FieldCollection(FieldRef.Find(m_node.Element).Select(found => new Fields.Field(found)).ToList());

        public string Text => string.Join("\r", m_node.Element.Descendants<W.Paragraph>().Select(paragraph => string.Concat(paragraph.Descendants<W.Text>().Select(text => text.Text))));
    }
}
