namespace Allabex.WebNext.GZ.RtsWebService
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Request of the AddDocumentReference operation of the trading platform's web service.
    /// </summary>
    [DataContract(Name = "AddDocumentReferenceRequest", Namespace = "http://basetrade.ru/public/common")]
    public partial class AddDocumentReferenceRequest
    {
    }
}
