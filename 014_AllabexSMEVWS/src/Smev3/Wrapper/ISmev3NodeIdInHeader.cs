/*
 * Settable node ID, plus a flag named for putting it in a header.
 */
namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    public interface ISmev3NodeIdInHeader
    {
        bool NodeIdInHeader { get; set; }

        string NodeId { get; set; }
    }
}
