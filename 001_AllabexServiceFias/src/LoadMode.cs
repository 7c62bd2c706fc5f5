/*
 * Lists the three load modes a data format reports through its LoadMode property.
 */
namespace Allabex.ServiceFias
{
    public enum LoadMode
    {
        DownloadFromService,
        OfflineMode,
        Mix
    }
}
