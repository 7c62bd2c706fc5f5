/*
 * Holds a save outcome: a Fail flag, LinksForSign integers and a FileArchiveSaveResult, both null
 * until assigned.
 */
using System.Collections.Generic;
using Allabex.FileArchive.DomainObjects;

namespace Allabex.WebNext.FileArchive.Dto
{
    public class SaveFilesResultDto
    {
        public bool Fail;
        public List<int> LinksForSign = null;
        public FileArchiveSaveResult FileArchiveSaveResult = null;
    }
}
