/*
 * Acknowledges a pensions-for-period response by setting the processing type to RESP_FOR_PERIOD
 * and reporting success. The response content itself is neither deserialized nor saved. The
 * companion known-format class ties the response element name and namespace to this handler.
 */
using Allabex.IdentityModel;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class PensionsForPeriod_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        #region Ctor

        public PensionsForPeriod_v1_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps)
            : base(documentProcessing, parentFormat, element, deps)
        {
        }

        #endregion Ctor

        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // Установка типа обработки (для подтверждения входящего сообщения)
            await Smev3SetInfoTypeAsync(Smev3InfoType.RESP_FOR_PERIOD, cancellationToken).ConfigureAwait(false);

            // Success is returned whatever the element contains, because its content is never
            // read.
            return XmlProcessingResult.Successful;
        }
    }

    /// <summary>
    /// Associates this handler with the response element name and namespace below.
    /// </summary>
    public class KxfPensionsForPeriod_v1_0_1 : KnownXmlFormat<PensionsForPeriod_v1_0_1_XmlFormat>
    {
        public KxfPensionsForPeriod_v1_0_1()
            : base()
        {
            XmlElements.Add("PensionsForPeriodResponse", "http://kvs.pfr.com/pensions-for-period/1.0.1");
        }
    }
}
