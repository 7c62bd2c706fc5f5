/*
 * Carries a single ecard name string as request data.
 */
namespace Allabex.WebNext.FileArchive.Dto
{
    public class UpdTransTextRequestDto
    {
        public string ecardName;
    }
}
