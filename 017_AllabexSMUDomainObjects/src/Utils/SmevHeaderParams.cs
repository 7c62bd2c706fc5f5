/*
 * Holds the string keys that callers use in a NameValueCollection to describe an outgoing SMEV
 * request; SmevRequestHepler reads each key back when it builds the message body and header.
 */
namespace Allabex.SMU.DomainObjects.Utils
{
    public static class SmevHeaderParams
    {
        /// <summary>
        /// The Request.* keys give the SOAP body method name and namespace, not header fields.
        /// </summary>
        public const string REQUEST_NAME = "Request.Name";
        public const string REQUEST_NAMESPACE = "Request.NameSpace";

        /// <summary>
        /// The Smev.* keys feed the SmevMessage header block; PrepareSmevMessage decides which ones
        /// are required.
        /// </summary>
        public const string SID = "Smev.SID";
        public const string STATUS = "Smev.Status";
        public const string TYPE_CODE = "Smev.TypeCode";
        public const string EXCHANGE_TYPE = "Smev.ExchangeType";
        public const string SENDER_CODE = "Smev.SenderCode";
        public const string SENDER_NAME = "Smev.SenderName";
        public const string RECIPIENT_CODE = "Smev.RecipientCode";
        public const string RECIPIENT_NAME = "Smev.RecipientName";
        public const string ORIGINATOR_CODE = "Smev.OriginatorCode";
        public const string ORIGINATOR_NAME = "Smev.OriginatorName";
        public const string SERVICE_NAME = "Smev.ServiceName";
        public const string SERVICE_MNEMONIC = "Smev.ServiceMnemonic";
        public const string SERVICE_VERSION = "Smev.ServiceVersion";
        public const string OKTMO = "Smev.OKTMO";
        public const string ORIGIN_REQUEST_ID_REF = "Smev.OriginRequestIdRef";
        public const string CASE_NUMBER = "Smev.CaseNumber";
        public const string TEST_MSG = "Smev.TestMsg";
    }
}
