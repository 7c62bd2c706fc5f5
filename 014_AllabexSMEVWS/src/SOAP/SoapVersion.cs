/*
 * Lists the SOAP versions; Serializer maps each one to an MTOM start-info type.
 */
namespace Allabex.SMEV.WS.SOAP
{
    public enum SoapVersion
    {
        V_1_1,
        V_1_2
    }
}
