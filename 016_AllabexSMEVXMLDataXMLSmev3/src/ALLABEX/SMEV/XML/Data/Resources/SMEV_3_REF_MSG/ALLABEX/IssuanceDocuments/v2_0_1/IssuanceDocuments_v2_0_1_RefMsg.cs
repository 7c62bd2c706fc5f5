/*
 * Exposes eight locators for version v2_0_1, four requests and four responses, each the result of
 * AssemblyResources.GetResourceUri on a path under that version's folder. The values are computed
 * once, during type initialization, so if a lookup throws, the first use of the class raises
 * TypeInitializationException.
 */
namespace Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.IssuanceDocuments.v2_0_1;

public static class IssuanceDocuments_v2_0_1_RefMsg
{
    public static readonly string Request0 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v2_0_1/Request0.xml");
    public static readonly string Request1 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v2_0_1/Request1.xml");
    public static readonly string Request2 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v2_0_1/Request2.xml");
    public static readonly string Request3 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v2_0_1/Request3.xml");
    /// <summary>
    /// Responses share the requests' numbering, so Response2 points at Response2.xml in the same
    /// folder.
    /// </summary>
    public static readonly string Response0 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v2_0_1/Response0.xml");
    public static readonly string Response1 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v2_0_1/Response1.xml");
    public static readonly string Response2 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v2_0_1/Response2.xml");
    public static readonly string Response3 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v2_0_1/Response3.xml");
}
