namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.ZADORG
{
    /// <summary>
    /// Формат XML ФНС м/в "Запрос  на предоставление выписки из ЕГРЮЛ, содержащей сведения о зарегистрированном юридическом лице, и ответ на него. Вер 4.0.4".
    /// </summary>
    public class KxfFNSZadorg_v4_0_4 : KnownXmlFormat<FNSZadorg_v4_0_4_XmlFormat>
    {
        /// <inheritdoc/>
        public KxfFNSZadorg_v4_0_4()
        {
            // Matches only the 4.0.4 namespace, so other versions of ZadorgResponse are not
            // handled by this format.
            XmlElements.Add("ZadorgResponse", "urn://x-artefacts-fns-zadorg/root/548-04/4.0.4");
        }
    }
}
