/*
 * Checks XML text against named schemas and returns one error object per validation failure.
 * VerifyXmlString drops any characters before the first '<', parses the text with line info, loads
 * the schema set through XmlHelper and passes both to Verify. Verify validates the document under
 * an en-US UI culture. Each failure is recorded twice: once as a simple error carrying the raw
 * message, and once inside an XDocVerifier that collects ErrorCodes. Each code is then turned into
 * a template error by a non-public EodFile method reached through cached reflection. Where that
 * conversion fails, the simple error at the same index is returned instead.
 */
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Schema;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.Utils;
using Allabex.EOD.Core.Models.DocumentErrors;
using Allabex.EOD.Core.Models.Files;
using Allabex.SMEV.Utils;
using Allabex.SMEV.XML.Data.Resources.WEB;
using Microsoft.Extensions.Logging;

namespace Allabex.SMEV.DomainModels.Tools;

public class XmlValidator
{
    private readonly ILogger<XmlValidator> m_logger;
    private readonly Func<EodFileXml> m_fileFactory;

    public XmlValidator(ILoggerFactory loggerFactory, Func<EodFileXml> fileFactory)
    {
        m_logger = loggerFactory.CreateLogger<XmlValidator>();
        m_fileFactory = fileFactory;
    }

    public List<IEodError> VerifyXmlString(string xmlString, params string[] xsds)
    {
        if (string.IsNullOrEmpty(xmlString))
        {
            throw new ArgumentNullException(nameof(xmlString), "Отсутствует XML строка для проверки.");
        }

        if (xsds == null || xsds.Length == 0)
        {
            throw new ArgumentNullException(nameof(xsds));
        }

        // For "  <a/>" the index is 2 and the string becomes "<a/>"; an index of 0, or -1 when
        // there is no '<', leaves it unchanged.
        var index = xmlString.IndexOf('<');
        if (index > 0)
        {
            xmlString = xmlString.Substring(index, xmlString.Length - index);
        }

        try
        {
            // Line info stays on the nodes, so the XObject handed to each template error keeps its
            // position in the text.
            var myXml = XDocument.Parse(xmlString, LoadOptions.SetLineInfo);
            var schemaSet = XmlHelper.GetEmbeddedXmlSchemaSet(xsds);
            var result = Verify(myXml, schemaSet);
            return result;
        }
        catch (Exception)
        {
            // The whole XML string goes into the log, and the original exception is rethrown to
            // the caller.
            ErrorHelper.LogError("VerifyXmlString[" + xmlString + "]", null);
            throw;
        }
    }

    public List<IEodError> Verify(XDocument xDoc, XmlSchemaSet schemaSet)
    {
        // The verifier is fed by the same callback and builds ErrorCodes, which drive the loop
        // below.
        var verifier = new XDocVerifier(m_logger);
        var myErrors = new List<IEodError>();
        var myCurr = Thread.CurrentThread.CurrentUICulture;
        // Switches the UI culture to en-US so the validator's messages come out as English system
        // texts. It is restored afterwards, even when Validate throws.
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        try
        {
            // The last argument makes the validator attach schema info to the nodes; failures go
            // to the callback instead of being thrown.
            xDoc.Validate(schemaSet, (sender, args) => ValidationCallBack(sender, args, myErrors, verifier), true);
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = myCurr;
        }

        var buffErrors = new List<IEodError>();
        // A single file from the factory is the target of every reflective call; an empty
        // XDocument is passed as the schema document.
        var paef = m_fileFactory();
        var xsdDoc = new XDocument();
        for (var i = 0; i < verifier.ErrorCodes.Count; i++)
        {
            var erCode = verifier.ErrorCodes[i];
            // Comparing the count before and after the try shows whether a template error was
            // actually added.
            var bufferCount = buffErrors.Count;
            try
            {
                buffErrors.Add(CreateEodTemplateError(
                    paef,
                    erCode.Value.StrEx,
                    erCode.Value.StrInEx,
                    erCode.Key,
                    erCode.Value.Message,
                    erCode.Value.ExArgs,
                    xsdDoc));
            }
            catch (Exception ex)
            {
                ErrorHelper.LogError("Ошибка при анализе ошибок XML документа.", ex);
            }

            var bufferCountNew = buffErrors.Count;
            // If no template error was added inside the try, the raw validation message is kept.
            if (bufferCount == bufferCountNew)
            {
                buffErrors.Add(myErrors[i]);
            }
        }

        return buffErrors;
    }

    private static void ValidationCallBack(
        object sender,
        ValidationEventArgs args,
        List<IEodError> errors,
        XDocVerifier verifier)
    {
        var xmlEx = (XmlSchemaValidationException)args.Exception;
        // Every event is stored with status Error, whatever severity the validator reported.
        errors.Add(new EodSimpleError(xmlEx.Message, VerifyStatus.Error));
        verifier.ValidationCallBack(sender, args);
    }

    private static EodTemplateError CreateEodTemplateError(EodFile eodFile, string strEx, string strInEx, XObject xObject, string msg, string[] args, XDocument xsd)
    {
        var invoker = CreateEodTemplateErrorMethod.Value;
        // Reflection wraps any exception thrown by the target in a TargetInvocationException,
        // which the loop in Verify catches.
        var result = invoker.Invoke(eodFile, new object[] { strEx, strInEx, xObject, msg, args, xsd });
        return (EodTemplateError)result;
    }

    /// <summary>
    /// The method is matched by name and exact parameter types; if there is no match,
    /// MissingMethodException is thrown.
    /// </summary>
    private static MethodInfo GetCreateEodTemplateErrorMethod()
    {
        var type = typeof(EodFile);
        var method = type.GetMethod(
            "CreateEodTemplateError",
            BindingFlags.NonPublic | BindingFlags.Instance,
            null,
            new[] { typeof(string), typeof(string), typeof(XObject), typeof(string), typeof(string[]), typeof(XDocument) },
            null);
        if (method != null)
        {
            return method;
        }

        throw new MissingMethodException(typeof(EodFile).FullName, "CreateEodTemplateError");
    }

    /// <summary>
    /// The lookup runs once, on first use. Lazy also caches a thrown exception, so a failed lookup
    /// makes every later call fall back to the simple errors.
    /// </summary>
    private static readonly Lazy<MethodInfo> CreateEodTemplateErrorMethod = new(GetCreateEodTemplateErrorMethod);
}
