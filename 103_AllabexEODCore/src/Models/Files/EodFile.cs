using System.Xml;
using System.Xml.Linq;
using Allabex.EOD.Core.Models.DocumentErrors;

namespace Allabex.EOD.Core.Models.Files;

/// <summary>
/// A document file and the errors found in it.
/// </summary>
public abstract class EodFile
{
    /// <summary>
    /// Errors found in the document, in the order found.
    /// </summary>
    public List<IEodError> Errors { get; } = new List<IEodError>();

    /// <summary>
    /// Makes the template error for a schema error on a node, adds it to <see cref="Errors"/> and
    /// returns it. strEx is the schema's message, strInEx the inner one; the node's line is added
    /// when known.
    /// </summary>
    private EodTemplateError CreateEodTemplateError(string strEx, string strInEx, XObject xObject, string msg, string[] args, XDocument xsd)
    {
        var text = string.IsNullOrEmpty(msg) ? strEx : msg;
        if (!string.IsNullOrEmpty(strInEx) && strInEx != text)
            text += " " + strInEx;
        if (xObject is IXmlLineInfo lineInfo && lineInfo.HasLineInfo())
            text += $" (строка {lineInfo.LineNumber}, позиция {lineInfo.LinePosition})";

        var error = new EodTemplateError(text, xObject, args);
        Errors.Add(error);
        return error;
    }
}
