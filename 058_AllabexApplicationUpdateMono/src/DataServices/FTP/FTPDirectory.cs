using System.Collections.Generic;

namespace Allabex.ApplicationUpdate.Mono.DataServices.FTP
{
    /// <summary>
    /// The entries of an FTP directory.
    /// </summary>
    public class FTPDirectory : List<FTPFileInfo>
    {
    }
}
