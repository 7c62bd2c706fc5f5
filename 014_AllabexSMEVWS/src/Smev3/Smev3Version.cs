/*
 * Lists three Smev3 versions, implicitly valued 0, 1 and 2.
 */
namespace Allabex.SMEV.WS.Smev3
{
    public enum Smev3Version
    {
        V_1_1,
        V_1_2,
        V_1_3
    }
}
