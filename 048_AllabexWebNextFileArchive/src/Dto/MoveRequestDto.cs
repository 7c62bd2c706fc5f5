/*
 * Pairs a list of ecard links with a single folder link.
 */
using System.Collections.Generic;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class MoveRequestDto
    {
        public List<int> ecardLinks;
        public int folderLink;
    }
}
