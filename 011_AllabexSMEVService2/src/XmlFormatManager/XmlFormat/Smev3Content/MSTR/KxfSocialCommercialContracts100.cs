
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MSTR;

/// <summary>
/// Сведения для заключения договора на заселение в жилые помещения специализированного жилищного фонда из числа социальных наймов/коммерческого найма
/// </summary>
public class KxfSocialCommercialContracts100 : KnownXmlFormat<SocialCommercialContracts100_XmlFormat>
{
    public KxfSocialCommercialContracts100()
    {
        // Same root element name as version 1.0.2; only the namespace tells the two formats apart.
        XmlElements.Add("RequestData", "urn://x-artefacts-mstr-regional-SocialCommercialContracts/root/1.0.0");
    }
}
