namespace Allabex.IDM.Models.Entities;

/// <summary>
/// Outcome of a password change: done, refused for a wrong old password, or refused by the
/// password policy.
/// </summary>
public class PasswordChangeResult
{
    /// <param name="success">true: changed; false: the old password was wrong.</param>
    public PasswordChangeResult(bool success)
    {
        IsSuccess = success;
        OldPasswordCorrect = success;
    }

    /// <summary>
    /// The old password was right, the new one breaks the policy.
    /// </summary>
    public PasswordChangeResult(PasswordPoliciesCheckResult passwordPoliciesCheckResult)
    {
        OldPasswordCorrect = true;
        PasswordPoliciesCheckResult = passwordPoliciesCheckResult;
    }

    public bool IsSuccess { get; }

    public bool OldPasswordCorrect { get; }

    public PasswordPoliciesCheckResult PasswordPoliciesCheckResult { get; }
}
