/*
 * Authorization filter settings for this service, with Allow returning a constant true and Scope
 * fixed to the service name constant.
 */
using Allabex.Authorization.Configuration;

namespace Allabex.TaskTracker.Common.Configuration;

public sealed class AuthorizationSettings : AuthFilterSettings
{
    public const string KEY = "Authorization";
    public const string AUTHZ_POLICY = "API";

    public override bool Allow => true;
    public override string? Scope => Constants.SERVICE_NAME;
}
