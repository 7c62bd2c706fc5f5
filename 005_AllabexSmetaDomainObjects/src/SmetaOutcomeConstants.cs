/*
 * Adds two document outcome codes to the budget set. EDIT is also bound to the
 * Smeta.Document.CachedEdit action, while NEW_DICT has no action.
 */
using Allabex.Budget.DomainObjects;
using Allabex.Core.Data;
using System.ComponentModel;

namespace Allabex.Smeta.DomainObjects
{
    public class SmetaOutcomeConstants : BudgetOutcomeConstants
    {
		
		[Description("Документы")]
        [Appearance("document")]
		[Action(null, "Smeta.Document.CachedEdit")]
        public const string EDIT = "EDIT";
 
        [Description("Документы")]
        [Appearance("document")]
        public const string NEW_DICT = "NEW_DICT";
    }
}
