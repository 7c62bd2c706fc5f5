namespace Allabex.SMEV.XML.WS.SOAP.XML.Soap
{
    /// <summary>
    /// A SOAP fault of either version; its text as the fault gives it.
    /// </summary>
    public interface SoapFault
    {
        string FaultText { get; }
    }
}
