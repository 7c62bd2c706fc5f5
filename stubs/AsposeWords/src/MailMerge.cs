// Stands in for Aspose.Words (commercial): mail merge of MERGEFIELD fields with data, with
// regions (TableStart:Name ... TableEnd:Name) repeated for the rows of the data set's tables.
using System.Data;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words.MailMerging
{
    public class MailMerge
    {
        private readonly Document m_document;

        internal MailMerge(Document document)
        {
            m_document = document;
        }

        public MappedDataFieldCollection MappedDataFields { get; } = new MappedDataFieldCollection();

        public IFieldMergingCallback FieldMergingCallback { get; set; }

        public MailMergeCleanupOptions CleanupOptions { get; set; }

        /// <summary>
        /// Names of the merge fields of the document, in order (region marks included).
        /// </summary>
        public string[] GetFieldNames()
        {
            return FieldRef.Find(m_document.BodyElement).Select(field => field.Name).Where(name => name != null).ToArray();
        }

        /// <summary>
        /// Fills each region with the rows of the table of its name (nested regions with the rows
        /// related to the row of the region around them) and the fields of the region with the
        /// columns of the row.
        /// </summary>
        public void ExecuteWithRegions(DataSet dataSet)
        {
            MergeRegions(new List<OpenXmlElement> { m_document.BodyElement }, dataSet, null);
            if (CleanupOptions.HasFlag(MailMergeCleanupOptions.RemoveUnusedFields))
            {
                foreach (var field in FieldRef.Find(m_document.BodyElement).Where(field => field.Name != null))
                    field.Remove();
            }
        }

        /// <summary>
        /// Merges the single row's columns into the fields of the whole document.
        /// </summary>
        public void Execute(DataRow row)
        {
            foreach (var field in FieldRef.Find(m_document.BodyElement).Where(field => field.Name != null))
                MergeField(field, row);
        }

        private void MergeRegions(List<OpenXmlElement> roots, DataSet dataSet, DataRow row)
        {
            var fields = FieldRef.Find(roots);
            for (var i = 0; i < fields.Count; i++)
            {
                var name = fields[i].Name;
                if (name == null)
                    continue;
                if (name.StartsWith("TableStart:", StringComparison.OrdinalIgnoreCase))
                {
                    var table = name.Substring("TableStart:".Length);
                    var end = fields.FindIndex(i + 1, field => string.Equals(field.Name, "TableEnd:" + table, StringComparison.OrdinalIgnoreCase));
                    if (end < 0)
                        continue;
                    MergeRegion(fields[i], fields[end], table, dataSet, row);
                    i = end;
                }
                else if (row != null && !name.StartsWith("TableEnd:", StringComparison.OrdinalIgnoreCase) && fields[i].IsAttached)
                {
                    MergeField(fields[i], row);
                }
            }
        }

        private void MergeRegion(FieldRef start, FieldRef end, string tableName, DataSet dataSet, DataRow parentRow)
        {
            var units = RegionUnits(start.First, end.First);
            var table = dataSet.Tables[tableName];
            var rows = table == null ? new List<DataRow>() : RowsOf(table, parentRow);
            if (rows.Count == 0)
            {
                if (CleanupOptions.HasFlag(MailMergeCleanupOptions.RemoveUnusedRegions))
                    units.ForEach(unit => unit.Remove());
                return;
            }

            foreach (var dataRow in rows)
            {
                var copies = units.Select(unit => unit.CloneNode(true)).ToList();
                copies.ForEach(copy => units[0].InsertBeforeSelf(copy));
                foreach (var mark in FieldRef.Find(copies).Where(field => string.Equals(field.Name, start.Name, StringComparison.OrdinalIgnoreCase)
                                                                      || string.Equals(field.Name, end.Name, StringComparison.OrdinalIgnoreCase)))
                    mark.Remove();
                MergeRegions(copies, dataSet, dataRow);
            }
            units.ForEach(unit => unit.Remove());
        }

        /// <summary>
        /// The rows of a nested region are those related to the row around it; other regions take all rows.
        /// </summary>
        private static List<DataRow> RowsOf(DataTable table, DataRow parentRow)
        {
            var relation = parentRow?.Table.ChildRelations.Cast<DataRelation>().FirstOrDefault(r => r.ChildTable == table);
            return relation != null ? parentRow.GetChildRows(relation).ToList() : table.Rows.Cast<DataRow>().ToList();
        }

        /// <summary>
        /// The elements a region repeats: the table rows from its start to its end when both marks
        /// are in rows of one table, else the siblings from the one holding the start mark to the one
        /// holding the end mark.
        /// </summary>
        private static List<OpenXmlElement> RegionUnits(OpenXmlElement start, OpenXmlElement end)
        {
            var startRow = start.Ancestors<W.TableRow>().FirstOrDefault();
            var endRow = end.Ancestors<W.TableRow>().FirstOrDefault();
            OpenXmlElement first, last;
            if (startRow != null && endRow != null && startRow.Parent == endRow.Parent)
            {
                first = startRow;
                last = endRow;
            }
            else
            {
                var startChain = start.Ancestors().Reverse().Append(start).ToList();
                var endChain = end.Ancestors().Reverse().Append(end).ToList();
                var common = 0;
                while (common < startChain.Count && common < endChain.Count && startChain[common] == endChain[common])
                    common++;
                first = startChain[Math.Min(common, startChain.Count - 1)];
                last = endChain[Math.Min(common, endChain.Count - 1)];
                // Marks in one paragraph repeat that paragraph's runs between them.
                if (first.Parent is W.Paragraph && last.Parent == first.Parent)
                {
                    first = first.Parent;
                    last = first;
                }
            }
            var units = new List<OpenXmlElement> { first };
            for (var element = first; element != last && element.NextSibling() != null;)
            {
                element = element.NextSibling();
                units.Add(element);
            }
            return units;
        }

        private void MergeField(FieldRef field, DataRow row)
        {
            var documentFieldName = field.Name;
            var isImage = documentFieldName.StartsWith("Image:", StringComparison.OrdinalIgnoreCase);
            var fieldName = MappedDataFields.TryGetValue(documentFieldName, out var mapped) ? mapped : isImage ? documentFieldName.Substring(6) : documentFieldName;
            if (!row.Table.Columns.Contains(fieldName))
                return;

            var value = row[fieldName] is DBNull ? null : row[fieldName];
            if (isImage)
            {
                var imageArgs = new ImageFieldMergingArgs(m_document, documentFieldName, fieldName, value);
                FieldMergingCallback?.ImageFieldMerging(imageArgs);
                if (field.IsAttached && imageArgs.Image != null)
                {
                    var builder = new DocumentBuilder(m_document);
                    builder.MoveToMergeField(documentFieldName);
                    builder.InsertImage(imageArgs.Image, imageArgs.ImageWidth?.Value ?? imageArgs.Image.Width, imageArgs.ImageHeight?.Value ?? imageArgs.Image.Height);
                }
                else if (field.IsAttached)
                {
                    field.Remove();
                }
                return;
            }

            var args = new FieldMergingArgs(m_document, documentFieldName, fieldName, value);
            FieldMergingCallback?.FieldMerging(args);
            // A callback that moved a builder to the field has removed it and written its own content.
            if (field.IsAttached)
                field.ReplaceWithText(args.Text);
        }
    }

    public class MappedDataFieldCollection : Dictionary<string, string>
    {
        public MappedDataFieldCollection() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public new void Add(string documentFieldName, string dataSourceFieldName)
        {
            this[documentFieldName] = dataSourceFieldName;
        }
    }

    public interface IFieldMergingCallback
    {
        void FieldMerging(FieldMergingArgs args);

        void ImageFieldMerging(ImageFieldMergingArgs args);
    }

    public abstract class FieldMergingArgsBase
    {
        protected FieldMergingArgsBase(Document document, string documentFieldName, string fieldName, object fieldValue)
        {
            Document = document;
            DocumentFieldName = documentFieldName;
            FieldName = fieldName;
            FieldValue = fieldValue;
        }

        public Document Document { get; }

        public string DocumentFieldName { get; }

        public string FieldName { get; }

        public object FieldValue { get; set; }
    }

    public class FieldMergingArgs : FieldMergingArgsBase
    {
        internal FieldMergingArgs(Document document, string documentFieldName, string fieldName, object fieldValue)
            : base(document, documentFieldName, fieldName, fieldValue)
        {
            Text = Convert.ToString(fieldValue, System.Globalization.CultureInfo.CurrentCulture) ?? string.Empty;
        }

        /// <summary>
        /// The text put in the field's place.
        /// </summary>
        public string Text { get; set; }
    }

    public class ImageFieldMergingArgs : FieldMergingArgsBase
    {
        internal ImageFieldMergingArgs(Document document, string documentFieldName, string fieldName, object fieldValue)
            : base(document, documentFieldName, fieldName, fieldValue)
        {
        }

        public System.Drawing.Image Image { get; set; }

        public MergeFieldImageDimension ImageWidth { get; set; }

        public MergeFieldImageDimension ImageHeight { get; set; }
    }

    public class MergeFieldImageDimension
    {
        public MergeFieldImageDimension(double value)
        {
            Value = value;
        }

        public double Value { get; set; }
    }
}
