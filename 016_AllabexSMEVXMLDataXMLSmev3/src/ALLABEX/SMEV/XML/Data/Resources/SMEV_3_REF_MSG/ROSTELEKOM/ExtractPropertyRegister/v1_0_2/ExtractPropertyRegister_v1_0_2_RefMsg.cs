/*
 * Holds one request and one response locator for version v1_0_2, each resolved once by
 * AssemblyResources.GetResourceUri at type initialization.
 */
namespace Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.ROSTELEKOM.ExtractPropertyRegister.v1_0_2;

public static class ExtractPropertyRegister_v1_0_2_RefMsg
{
    public static readonly string Request0 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ROSTELEKOM/ExtractPropertyRegister/v1_0_2/Request0.xml");
    public static readonly string Response0 = AssemblyResources.GetResourceUri("Resources/SMEV_3_REF_MSG/ROSTELEKOM/ExtractPropertyRegister/v1_0_2/Response0.xml");
}
