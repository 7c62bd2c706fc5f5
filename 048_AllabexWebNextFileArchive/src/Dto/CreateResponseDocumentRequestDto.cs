/*
 * Carries an int link and a variables string as request data.
 */
namespace Allabex.WebNext.FileArchive.Dto
{
    public class CreateResponseDocumentRequestDto
    {
        public int link;
        public string variables;
    }
}
