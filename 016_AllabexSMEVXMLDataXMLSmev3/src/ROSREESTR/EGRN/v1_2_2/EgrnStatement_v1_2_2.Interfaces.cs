using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons.DActionCode_v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons.DRegionsRF_v1_0_0;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2
{
    public partial class EgrnStatement_v1_2_2
    {
        public partial class requestType
            : EgrnStatement.IRequestType<dRegionsRF, senderTypes, DActionCode, AttachmentRequestType,
                TValidatedStructuredAttachmentFormat, TStructuredAttachmentFormat, AttachmentTransferType>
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
