using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2
{
    public partial class EgrnStatement_v1_1_2
    {
        public partial class requestType
            : EgrnStatement.IRequestType<dRegionsRF_v1_0_0.sRegionsRF, senderTypes, DActionCode_v0_1.DActionCode,
                AttachmentRequestType, TValidatedStructuredAttachmentFormat, TStructuredAttachmentFormat,
                AttachmentTransferType>
        {
        }

        public partial class AttachmentRequestType
            : EgrnStatement.IAttachmentRequestType<TValidatedStructuredAttachmentFormat, TStructuredAttachmentFormat,
                AttachmentTransferType>
        {
        }

        public partial class TValidatedStructuredAttachmentFormat : EgrnStatement.ITValidatedStructuredAttachmentFormat
        {
        }

        public partial class TStructuredAttachmentFormat : EgrnStatement.ITStructuredAttachmentFormat
        {
        }
    }
}
