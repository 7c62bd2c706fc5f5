namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.NDFL3
{
    /// <summary>
    /// Формат XML ФНС м/в "Запрос на предоставление сведений о доходах физического лица и ответ на него". Ver 4.0.5.
    /// </summary>
    public class KxfNDFL3_v4_0_5 : KnownXmlFormat<NDFL3_v4_0_5_XmlFormat>
    {
        public KxfNDFL3_v4_0_5()
        {
            // Bound to the 4.0.5 namespace, so a response in another schema version will not
            // match.
            XmlElements.Add("NDFL3Response", "urn://x-artefacts-fns-ndfl3/root/210-10/4.0.5");
        }
    }
}
