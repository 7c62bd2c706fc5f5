using Microsoft.AspNetCore.Authorization;

namespace Allabex.Authorization.Policies;

/// <summary>
/// An authorization policy that an API can switch on by settings; looked up by its key.
/// </summary>
public interface IAuthorizationPolicy
{
    /// <summary>
    /// The policy applies; when false, requests pass unchecked.
    /// </summary>
    bool Enabled { get; }

    /// <summary>
    /// Sets the requirements of the policy.
    /// </summary>
    void ConfigurePolicy(AuthorizationPolicyBuilder policyBuilder);
}
