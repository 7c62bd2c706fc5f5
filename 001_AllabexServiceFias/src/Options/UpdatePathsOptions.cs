namespace Allabex.ServiceFias.Options;

public class UpdatePathsOptions
{
    /// <summary>
    /// File a downloaded archive is saved to.
    /// </summary>
    public string FileArchive { get; set; }

    /// <summary>
    /// Folder of archives put there by hand (names like 20230225_gar_xml.zip).
    /// </summary>
    public string TossedFiles { get; set; }
}
