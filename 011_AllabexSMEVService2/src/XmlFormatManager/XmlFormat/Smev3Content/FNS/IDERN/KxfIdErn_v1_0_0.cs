namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.IDERN
{
    /// <summary>
    /// Формат XML ФНС м/в "Сервис доступа к сведениям единого реестра налогоплательщиков физических лиц (ЕРН)". Ver 1.0.0.
    /// </summary>
    public class KxfIdErn_v1_0_0 : KnownXmlFormat<IdErn_v1_0_0_XmlFormat>
    {
        public KxfIdErn_v1_0_0()
        {
            // Only the 1.0.0 response root is recognised.
            XmlElements.Add("IDERNResponse", "urn://x-artefacts-fns-idern/root/1.0.0");
        }
    }
}
