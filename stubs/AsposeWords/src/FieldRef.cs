// Stands in for Aspose.Words (commercial): the fields of a DOCX file, simple (w:fldSimple) and
// complex (w:fldChar begin / w:instrText / separate / end runs).
using System.Text.RegularExpressions;
using Aspose.Words.Fields;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    internal sealed class FieldRef
    {
        private static readonly Regex MergeFieldName = new Regex("^\\s*MERGEFIELD\\s+(?:\"(?<name>[^\"]*)\"|(?<name>\\S+))", RegexOptions.IgnoreCase);

        public string Code { get; set; } = string.Empty;

        /// <summary>
        /// The w:fldSimple element, or the runs of a complex field from its begin to its end.
        /// </summary>
        public List<OpenXmlElement> Elements { get; } = new List<OpenXmlElement>();

        /// <summary>
        /// Index in <see cref="Elements"/> of the separator run (-1: none).
        /// </summary>
        public int Separator { get; set; } = -1;

        public OpenXmlElement First => Elements[0];

        public bool IsAttached => First.Parent != null;

        public string Name => MergeFieldName.Match(Code) is { Success: true } match ? match.Groups["name"].Value : null;

        /// <summary>
        /// Only IF, MERGEFIELD, HYPERLINK and ADVANCE are told apart here, and any other code, such
        /// as PAGE or DATE, gives FieldOther, whereas Aspose.Words reports a distinct FieldType for
        /// each kind, for example FieldPage.
        /// </summary>
        public FieldType Type => Code.TrimStart().Split(' ', 2)[0].ToUpperInvariant() switch
        {
            "IF" => FieldType.FieldIf,
            "MERGEFIELD" => FieldType.FieldMergeField,
            "HYPERLINK" => FieldType.FieldHyperlink,
            "ADVANCE" => FieldType.FieldAdvance,
            _ => FieldType.FieldOther
        };

        /// <summary>
        /// The fields under the given elements, in document order.
        /// </summary>
        public static List<FieldRef> Find(IEnumerable<OpenXmlElement> roots)
        {
            var found = new List<(int Order, FieldRef Field)>();
            var open = new Stack<(int Order, FieldRef Field)>();
            var order = 0;
            foreach (var root in roots)
            foreach (var element in new[] { root }.Concat(root.Descendants()))
            {
                order++;
                if (element is W.SimpleField simple)
                {
                    var field = new FieldRef { Code = simple.Instruction?.Value ?? string.Empty };
                    field.Elements.Add(simple);
                    found.Add((order, field));
                    continue;
                }
                if (element is not W.Run run || run.Ancestors<W.SimpleField>().Any())
                    continue;

                foreach (var (_, openField) in open)
                    openField.Elements.Add(run);
                var fieldChar = run.GetFirstChild<W.FieldChar>()?.FieldCharType?.Value;
                if (fieldChar == W.FieldCharValues.Begin)
                {
                    var field = new FieldRef();
                    field.Elements.Add(run);
                    open.Push((order, field));
                }
                else if (fieldChar == W.FieldCharValues.Separate && open.Count > 0)
                {
                    open.Peek().Field.Separator = open.Peek().Field.Elements.Count - 1;
                }
                else if (fieldChar == W.FieldCharValues.End && open.Count > 0)
                {
                    found.Add(open.Pop());
                }
                else if (open.Count > 0 && open.Peek().Field.Separator < 0)
                {
                    // Instruction text goes only to the innermost open field, so an outer field's
                    // code here lacks the code and result of the fields nested in it, which
                    // Aspose.Words includes in GetFieldCode.
                    foreach (var code in run.Elements<W.FieldCode>())
                        open.Peek().Field.Code += code.Text;
                }
            }
            return found.OrderBy(item => item.Order).Select(item => item.Field).ToList();
        }

        public static List<FieldRef> Find(OpenXmlElement root)
        {
            return Find(new[] { root });
        }

        /// <summary>
        /// Puts the given elements in the field's place and removes the field.
        /// </summary>
        public void ReplaceWith(IEnumerable<OpenXmlElement> elements)
        {
            var first = First;
            foreach (var element in elements)
                first.InsertBeforeSelf(element);
            Remove();
        }

        public void ReplaceWithText(string text)
        {
            ReplaceWith(string.IsNullOrEmpty(text) ? Array.Empty<OpenXmlElement>() : new[] { CreateRun(text, RunProperties()) });
        }

        public void Remove()
        {
            foreach (var element in Elements.Where(element => element.Parent != null).ToList())
                element.Remove();
        }

        /// <summary>
        /// Replaces the field by its result, as text that no longer changes.
        /// </summary>
        public void Unlink()
        {
            if (First is W.SimpleField simple)
            {
                ReplaceWith(simple.ChildElements.Select(child => child.CloneNode(true)).ToList());
                return;
            }
            var result = Separator < 0 ? new List<OpenXmlElement>() : Elements.Skip(Separator + 1).Take(Elements.Count - Separator - 2).ToList();
            foreach (var element in Elements.Except(result).Where(element => element.Parent != null).ToList())
                element.Remove();
        }

        /// <summary>
        /// Sets the shown result of the field.
        /// </summary>
        public void SetResult(string text)
        {
            var properties = RunProperties();
            if (First is W.SimpleField simple)
            {
                simple.RemoveAllChildren<W.Run>();
                simple.AppendChild(CreateRun(text, properties));
                return;
            }
            var end = Elements[^1];
            if (Separator >= 0)
            {
                foreach (var element in Elements.Skip(Separator + 1).Take(Elements.Count - Separator - 2).ToList())
                {
                    element.Remove();
                    Elements.Remove(element);
                }
            }
            else
            {
                var separator = new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Separate });
                end.InsertBeforeSelf(separator);
                Elements.Insert(Elements.Count - 1, separator);
                Separator = Elements.Count - 2;
            }
            var run = CreateRun(text, properties);
            end.InsertBeforeSelf(run);
            Elements.Insert(Elements.Count - 1, run);
        }

        public string Result => First is W.SimpleField simple
            ? string.Concat(simple.Descendants<W.Text>().Select(text => text.Text))
            : Separator < 0 ? string.Empty : string.Concat(Elements.Skip(Separator + 1).SelectMany(element => element.Descendants<W.Text>()).Select(text => text.Text));

        private W.RunProperties RunProperties()
        {
            var source = First is W.SimpleField simple
                ? simple.GetFirstChild<W.Run>()
                : (Separator >= 0 && Separator + 1 < Elements.Count - 1 ? Elements[Separator + 1] : First) as W.Run;
            return source?.RunProperties?.CloneNode(true) as W.RunProperties;
        }

        /// <summary>
        /// A run with the text; line feeds become line breaks.
        /// </summary>
        public static W.Run CreateRun(string text, W.RunProperties properties)
        {
            var run = new W.Run();
            if (properties != null)
                run.AppendChild(properties);
            var lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            for (var i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                    run.AppendChild(new W.Break());
                run.AppendChild(new W.Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
            }
            return run;
        }
    }
}
