/*
 * Numbers GUID versions explicitly, from 1 (TimeBased) to 4 (Random).
 */
namespace Allabex.SMEV.WS.Smev3
{
    public enum GuidVersion
    {
        TimeBased = 1,
        Reserved = 2,
        NameBased = 3,
        Random = 4
    }
}
