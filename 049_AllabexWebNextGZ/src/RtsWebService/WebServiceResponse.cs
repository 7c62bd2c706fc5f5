namespace Allabex.WebNext.GZ.RtsWebService
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Answer of an operation of the trading platform's web service: Status 0 is success; Response
    /// holds the XML of the result, or of the errors (Errors/Error/ErrorMessage).
    /// </summary>
    [DataContract(Name = "WebServiceResponse", Namespace = "http://basetrade.ru/public/common")]
    public partial class WebServiceResponse
    {
        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public string Response { get; set; }
    }
}
