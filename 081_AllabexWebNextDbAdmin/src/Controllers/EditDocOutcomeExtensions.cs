using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.DbAdmin.Controllers
{
    /// <summary>
    /// The answer of an edit form's load: the loaded outcome with the identifier it was asked by.
    /// </summary>
    public static class EditDocOutcomeExtensions
    {
        public static object CreateAnonymousEditDocOutcome(this DocumentEditOutcome outcome, DocumentEditIdentifier identifier)
        {
            return new { Outcome = outcome, Identifier = identifier };
        }
    }
}
