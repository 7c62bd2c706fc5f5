/*
 * Collects password policy violations and an optional error message for one check.
 */
using System.Collections.Generic;
using System.Linq;

namespace Allabex.IDM.Models.Entities;

public class PasswordPoliciesCheckResult
{
    public List<PasswordPoliciesViolation> Violations { get; set; } = new List<PasswordPoliciesViolation>();

    /// <summary>
    /// Valid when Violations is null or empty and ErrorMessage is null or empty; any violation or
    /// message makes it invalid.
    /// </summary>
    public bool IsValid => !Violations?.Any() != false && string.IsNullOrEmpty(ErrorMessage);

    public string ErrorMessage { get; set; }

    public PasswordPoliciesCheckResult() { }

    public PasswordPoliciesCheckResult(string errorMessage)
    {
        ErrorMessage = errorMessage;
    }
}
