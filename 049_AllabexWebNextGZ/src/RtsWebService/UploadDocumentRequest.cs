namespace Allabex.WebNext.GZ.RtsWebService
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Request of the UploadDocument operation of the trading platform's web service.
    /// </summary>
    [DataContract(Name = "UploadDocumentRequest", Namespace = "http://basetrade.ru/public/common")]
    public partial class UploadDocumentRequest
    {
    }
}
