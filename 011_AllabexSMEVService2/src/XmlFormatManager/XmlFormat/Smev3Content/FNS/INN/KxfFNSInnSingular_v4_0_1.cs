namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.INN
{
    /// <summary>
    /// Формат XML ФНС м/в "Единичный сервис доступа к информации об ИНН" ответ. Ver 4.0.1.
    /// </summary>
    public class KxfFNSInnSingular_v4_0_1 : KnownXmlFormat<FNSInnSingular_v4_0_1_XmlFormat>
    {
        public KxfFNSInnSingular_v4_0_1()
        {
            // Only the 4.0.1 singular response root is recognised.
            XmlElements.Add("FNSINNSingularResponse", "urn://x-artefacts-fns-inn-singular/root/270-18/4.0.1");
        }
    }
}
