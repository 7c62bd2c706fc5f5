using System.Xml.Linq;
using System.Xml.Schema;
using Microsoft.Extensions.Logging;

namespace Allabex.EOD.Core.Models.Files;

/// <summary>
/// Collects the schema errors of an XML document as it is validated: the node each error is on
/// and the parts of its message.
/// </summary>
public class XDocVerifier
{
    private readonly ILogger m_logger;

    public XDocVerifier(ILogger logger)
    {
        m_logger = logger;
    }

    /// <summary>
    /// The errors found, in the order of validation, each with the node it is on.
    /// </summary>
    public List<KeyValuePair<XObject, XDocVerifierError>> ErrorCodes { get; } = new List<KeyValuePair<XObject, XDocVerifierError>>();

    /// <summary>
    /// The handler to pass to XDocument.Validate: records the error for the node that sent it.
    /// </summary>
    public void ValidationCallBack(object sender, ValidationEventArgs args)
    {
        var error = new XDocVerifierError
        {
            StrEx = args.Exception?.Message ?? args.Message,
            StrInEx = args.Exception?.InnerException?.Message,
            Message = args.Message,
            ExArgs = Array.Empty<string>()
        };
        ErrorCodes.Add(new KeyValuePair<XObject, XDocVerifierError>(sender as XObject, error));
        m_logger?.LogDebug("XML: {Message}", args.Message);
    }
}
