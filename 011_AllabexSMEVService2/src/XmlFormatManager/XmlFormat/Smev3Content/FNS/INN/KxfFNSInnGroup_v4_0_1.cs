namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.INN
{
    /// <summary>
    /// Формат XML ФНС м/в "Групповой сервис доступа к информации об ИНН" ответ. Ver 4.0.1.
    /// </summary>
    public class KxfFNSInnGroup_v4_0_1 : KnownXmlFormat<FNSInnGroup_v4_0_1_XmlFormat>
    {
        public KxfFNSInnGroup_v4_0_1()
        {
            // Only the 4.0.1 group response root is recognised.
            XmlElements.Add("FNSINNGroupResponse", "urn://x-artefacts-fns-inn-group/root/270-24/4.0.1");
        }
    }
}
