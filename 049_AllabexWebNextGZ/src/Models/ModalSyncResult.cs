/*
 * Pairs an int MinLink value with a DocumentEditOutcome in public fields.
 */
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.GZ.Models
{
    public class ModalSyncResult
    {
        public int MinLink;
        public DocumentEditOutcome DocumentEditOutcome;
    }
}
