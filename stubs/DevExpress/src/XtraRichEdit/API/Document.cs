// Stands in for MKS.XtraRichEdit.API.Native.Document (the renamed DevExpress rich-text document): its RTF,
// the plain text read from it (control words and groups of destinations dropped, \par and \line as line
// breaks, \'hh and \uN as characters), and its writing in the formats the callers ask for.
using System.IO.Compression;
using System.Net;
using System.Text;
using MKS.Office;

namespace MKS.XtraRichEdit.API.Native;

public class Document
{
    private string m_rtf = "";

    public DocumentUnit Unit { get; set; } = DocumentUnit.Document;

    public string RtfText
    {
        get => m_rtf;
        set
        {
            m_rtf = value ?? "";
            Text = m_rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal) ? RtfToText(m_rtf) : m_rtf;
        }
    }

    public string Text { get; private set; } = "";

    internal void Load(byte[] content)
    {
        var text = Encoding.UTF8.GetString(content);
        if (text.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
            RtfText = Encoding.Latin1.GetString(content);
        else
        {
            Text = text;
            m_rtf = "{\\rtf1 " + string.Concat(text.Select(c => c switch { '\n' => "\\par ", '\r' => "", '\\' or '{' or '}' => "\\" + c, < (char)128 => c.ToString(), _ => $"\\u{(short)c}?" })) + "}";
        }
    }

    public void SaveDocument(Stream stream, DocumentFormat format)
    {
        byte[] bytes;
        // Every format except RTF is built from the plain text alone, one paragraph per line, so
        // fonts, tables and pictures are lost in HTML, Open XML and OpenDocument output and the
        // RTF is kept only as loaded or set. The DevExpress rich-text document instead writes its
        // full content and formatting in each of these formats.
        switch (format)
        {
            case DocumentFormat.Rtf:
                bytes = Encoding.Latin1.GetBytes(m_rtf);
                break;
            case DocumentFormat.Html:
                bytes = Encoding.UTF8.GetBytes("<html><head><meta charset=\"utf-8\"></head><body>" + string.Concat(Lines().Select(l => "<p>" + WebUtility.HtmlEncode(l) + "</p>")) + "</body></html>");
                break;
            case DocumentFormat.OpenXml:
                WriteZip(stream, ("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>"),
                    ("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>"),
                    ("word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" + string.Concat(Lines().Select(l => "<w:p><w:r><w:t xml:space=\"preserve\">" + WebUtility.HtmlEncode(l) + "</w:t></w:r></w:p>")) + "</w:body></w:document>"));
                return;
            case DocumentFormat.OpenDocument:
                WriteZip(stream, ("mimetype", "application/vnd.oasis.opendocument.text"),
                    ("META-INF/manifest.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><manifest:manifest xmlns:manifest=\"urn:oasis:names:tc:opendocument:xmlns:manifest:1.0\" manifest:version=\"1.2\"><manifest:file-entry manifest:full-path=\"/\" manifest:media-type=\"application/vnd.oasis.opendocument.text\"/><manifest:file-entry manifest:full-path=\"content.xml\" manifest:media-type=\"text/xml\"/></manifest:manifest>"),
                    ("content.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-content xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\" office:version=\"1.2\"><office:body><office:text>" + string.Concat(Lines().Select(l => "<text:p>" + WebUtility.HtmlEncode(l) + "</text:p>")) + "</office:text></office:body></office:document-content>"));
                return;
            default:
                bytes = Encoding.UTF8.GetBytes(Text);
                break;
        }
        stream.Write(bytes, 0, bytes.Length);
    }

    private IEnumerable<string> Lines() => Text.Split('\n').Select(line => line.TrimEnd('\r'));

    private static void WriteZip(Stream stream, params (string Name, string Content)[] entries)
    {
        using var zip = new ZipArchive(stream, ZipArchiveMode.Create, true);
        foreach (var (name, content) in entries)
        {
            using var writer = new StreamWriter(zip.CreateEntry(name, name == "mimetype" ? CompressionLevel.NoCompression : CompressionLevel.Optimal).Open(), new UTF8Encoding(false));
            writer.Write(content);
        }
    }

    private static readonly HashSet<string> s_destinations = ["fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "listtable", "listoverridetable", "generator", "themedata", "datastore", "latentstyles", "rsidtbl", "xmlnstbl", "mmathPr"];

    private static string RtfToText(string rtf)
    {
        var text = new StringBuilder();
        var skip = new Stack<bool>();
        var skipping = false;
        for (var i = 0; i < rtf.Length; i++)
        {
            var c = rtf[i];
            if (c == '{') { skip.Push(skipping); continue; }
            if (c == '}') { skipping = skip.Count > 0 && skip.Pop(); continue; }
            if (c == '\\' && i + 1 < rtf.Length)
            {
                var next = rtf[i + 1];
                if (next is '\\' or '{' or '}') { if (!skipping) text.Append(next); i++; continue; }
                if (next == '*') { skipping = true; i++; continue; }
                if (next == '\'' && i + 3 < rtf.Length)
                {
                    if (!skipping) text.Append(Encoding.Latin1.GetString([Convert.ToByte(rtf.Substring(i + 2, 2), 16)]));
                    i += 3;
                    continue;
                }
                var j = i + 1;
                while (j < rtf.Length && char.IsLetter(rtf[j])) j++;
                var word = rtf.Substring(i + 1, j - i - 1);
                var k = j;
                if (k < rtf.Length && (rtf[k] == '-' || char.IsDigit(rtf[k]))) { k++; while (k < rtf.Length && char.IsDigit(rtf[k])) k++; }
                var number = rtf.Substring(j, k - j);
                if (k < rtf.Length && rtf[k] == ' ') k++;
                i = k - 1;
                if (s_destinations.Contains(word)) skipping = true;
                else if (!skipping)
                {
                    if (word is "par" or "line") text.Append('\n');
                    else if (word == "tab") text.Append('\t');
                    else if (word == "u" && short.TryParse(number, out var code))
                    {
                        text.Append((char)(ushort)code);
                        if (i + 1 < rtf.Length && rtf[i + 1] == '?') i++;
                    }
                }
                continue;
            }
            if (!skipping && c != '\r' && c != '\n') text.Append(c);
        }
        return text.ToString().TrimEnd('\n');
    }
}
