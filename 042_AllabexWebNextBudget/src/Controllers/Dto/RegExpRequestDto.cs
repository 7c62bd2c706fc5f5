/*
 * Request body that pairs an array of test strings with a DocumentEditOutcome.
 */
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    public class RegExpRequestDto
    {
        public string[] testStrings { get; set; }
        public DocumentEditOutcome outcome { get; set; }
    }
}
