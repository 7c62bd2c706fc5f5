/*
 * Pairs a file name with whether that file was found to exist.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class CheckFilesExistsDto
    {
        public bool isFileExist;

        public string fileName;
    }
}
