using System.Xml.Linq;

namespace Allabex.EOD.Core.Models.DocumentErrors;

/// <summary>
/// A schema error told in the words of the document template: the message, the node it is on
/// and the values it names.
/// </summary>
public class EodTemplateError : IEodError
{
    public EodTemplateError(string text, XObject node, string[] args)
    {
        Text = text;
        Node = node;
        Args = args ?? Array.Empty<string>();
    }

    public string Text { get; }

    public XObject Node { get; }

    public string[] Args { get; }
}
