/*
 * Update result, same shape as SubmitBugDto with no added members.
 */
namespace Allabex.WebNext.Bugzilla.Dto
{
    public class UpdateBugDto : SubmitBugDto
    {
    }
}
