/*
 * Result of a bug submission: success flag, bug id and error details.
 */
using Allabex.Core.WebNext.Models.Error;

namespace Allabex.WebNext.Bugzilla.Dto
{
    public class SubmitBugDto
    {
        public bool success;
        public int bugId;

        public ErrorInformation errorInfo;
    }
}
