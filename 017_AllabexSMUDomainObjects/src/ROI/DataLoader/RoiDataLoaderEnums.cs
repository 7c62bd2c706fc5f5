/*
 * Two enumerations: one picks the info source, the other the field a search matches on.
 */
namespace Allabex.SMU.DomainObjects.ROI.DataLoader
{
    public enum RoiInfoSource
    {
        All,
        Gkn,
        Egrp
    }

    public enum RoiSearchType
    {
        CadastrNum,
        ObjNum,
        OldNum,
        Address,
        Rights
    }
}
