using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Names the list of images (attached files) of a record to open: the record as for editing, and
    /// whether the list opens as a preview.
    /// </summary>
    [Serializable]
    public class ImagesListIdentifier : DocumentEditIdentifier
    {
        public bool Preview { get; set; }
    }
}
