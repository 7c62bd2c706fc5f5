/*
 * Wraps one FileArchiveForwardParams object as this request's only field.
 */
using Allabex.FileArchive.DomainObjects;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class FileArchiveForwardParamsRequestDto
    {
        public FileArchiveForwardParams forwardParams;
    }
}
