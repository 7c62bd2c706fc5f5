/*
 * Holds the locators of two request and two response XML samples for version v1_0_0, each set
 * once, during type initialization, by passing a path under that version's folder to
 * AssemblyResources.GetResourceUri.
 */
namespace Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.IssuanceDocuments.v1_0_0;

public static class IssuanceDocuments_v1_0_0_RefMsg
{
    public static readonly string Request0 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v1_0_0/Request0.xml");
    public static readonly string Request1 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v1_0_0/Request1.xml");
    public static readonly string Response0 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v1_0_0/Response0.xml");
    public static readonly string Response1 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ALLABEX/IssuanceDocuments/v1_0_0/Response1.xml");
}
