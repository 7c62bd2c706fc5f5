
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MSTR;

/// <summary>
/// Сведения для заключения договора на заселение в жилые помещения специализированного жилищного фонда из числа социальных наймов/коммерческого найма
/// </summary>
public class KxfSocialCommercialContracts102 : KnownXmlFormat<SocialCommercialContracts102_XmlFormat>
{
    public KxfSocialCommercialContracts102()
    {
        // Differs from the 1.0.0 registration only in the namespace version.
        XmlElements.Add("RequestData", "urn://x-artefacts-mstr-regional-SocialCommercialContracts/root/1.0.2");
    }
}
