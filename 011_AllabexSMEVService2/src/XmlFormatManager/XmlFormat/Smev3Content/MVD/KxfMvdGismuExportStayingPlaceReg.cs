
/*
 * Registers the stayingPlaceRegistrationResponse element and its namespace in XmlElements, for the
 * format class given as KnownXmlFormat's type argument.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MVD;

/// <summary>
/// Экспорт о регистрации по месту пребывания
/// </summary>
public class KxfMvdGismuExportStayingPlaceReg : KnownXmlFormat<MvdGismuExportStayingPlaceRegistration_XmlFormat>
{
    public KxfMvdGismuExportStayingPlaceReg()
    {
        XmlElements.Add("stayingPlaceRegistrationResponse", "urn://mvd/gismu/export-staying-place-registration/1.2.0");
    }
}
