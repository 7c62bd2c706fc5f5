using System;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// A file of a batch export by the guid its protocol's link names it with.
    /// </summary>
    public class FileNameModelRequestDto
    {
        public Guid FileGuid { get; set; }
    }
}
