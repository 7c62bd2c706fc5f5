namespace Allabex.WebNext.GZ.RtsWebService
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Fault of the trading platform's web service for an error of the service itself.
    /// </summary>
    [DataContract(Name = "SystemFault", Namespace = "http://basetrade.ru/public/common")]
    public partial class SystemFault
    {
        [DataMember]
        public string Message { get; set; }
    }
}
