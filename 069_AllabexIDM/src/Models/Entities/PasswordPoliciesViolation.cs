namespace Allabex.IDM.Models.Entities;

/// <summary>
/// One password policy rule a password breaks.
/// </summary>
public class PasswordPoliciesViolation
{
    public string Message { get; set; }
}
