/*
 * Carries an object code and a link, with the link typed as string.
 */
namespace Allabex.WebNext.FileArchive.Dto
{
    public class GetEcardGuidRequestDto
    {
        public string objectCode;
        public string link;
    }
}
