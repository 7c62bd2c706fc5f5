/*
 * Settable Smev3SendAttachment list, plus a PrepareAttachments method.
 */
using System.Collections.Generic;

namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    public interface ISmev3SendAttachments
    {
        List<Smev3SendAttachment> Attachments { get; set; }

        void PrepareAttachments();
    }
}
