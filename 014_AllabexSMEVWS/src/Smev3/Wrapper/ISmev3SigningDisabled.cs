/*
 * Contract exposing a single settable SigningDisabled flag.
 */
namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    public interface ISmev3SigningDisabled
    {
        bool SigningDisabled { get; set; }
    }
}
