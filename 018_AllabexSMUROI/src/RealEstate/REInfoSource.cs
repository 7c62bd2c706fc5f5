/*
 * Names the real estate info source choices: All, Gkn, Egrp.
 */
namespace Allabex.SMU.ROI.RealEstate
{
    public enum REInfoSource
    {
        All,
        Gkn,
        Egrp
    }
}
