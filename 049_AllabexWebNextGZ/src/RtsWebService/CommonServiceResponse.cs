namespace Allabex.WebNext.GZ.RtsWebService
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Answer of the document operations of the trading platform's web service.
    /// </summary>
    [DataContract(Name = "CommonServiceResponse", Namespace = "http://basetrade.ru/public/common")]
    public partial class CommonServiceResponse
    {
    }
}
