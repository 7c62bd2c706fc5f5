namespace Allabex.WebNext.GZ.RtsWebService
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Fault of the trading platform's web service for an error of the request.
    /// </summary>
    [DataContract(Name = "ApplicationFault", Namespace = "http://basetrade.ru/public/common")]
    public partial class ApplicationFault
    {
        [DataMember]
        public string Message { get; set; }
    }
}
