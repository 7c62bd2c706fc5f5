/*
 * Holds a request's list of files together with a name, an object code and a task id, all as plain
 * settable properties.
 */
using Allabex.Core.DomainObjects.EOD;
using System.Collections.Generic;

namespace Allabex.WebNext.FileArchive.Dto
{
    public class PrepareFilesAndCardsRequestDto
    {
        public List<FileInfoCorrBcorr> files { get; set; }

        public string name { get; set; }

        public string objCode { get; set; }

        public string taskId { get; set; }
    }
}
