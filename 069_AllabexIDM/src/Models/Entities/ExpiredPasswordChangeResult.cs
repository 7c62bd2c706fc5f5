namespace Allabex.IDM.Models.Entities;

/// <summary>
/// Outcome of replacing an expired password: where to send the user, or the policy refusal.
/// </summary>
public class ExpiredPasswordChangeResult
{
    public ExpiredPasswordChangeResult()
    {
    }

    public ExpiredPasswordChangeResult(PasswordPoliciesCheckResult passwordPoliciesCheckResult)
    {
        PasswordPoliciesCheckResult = passwordPoliciesCheckResult;
    }

    public string RedirectUrl { get; set; }

    /// <summary>
    /// Set when the new password breaks the policy; null on success.
    /// </summary>
    public PasswordPoliciesCheckResult PasswordPoliciesCheckResult { get; }
}
