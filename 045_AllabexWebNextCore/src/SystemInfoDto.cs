/*
 * Collects application and authentication settings: name, version, connection timeout and packet
 * size as strings, an authorization mask and type, flags for authorization, authentication and
 * password recovery services, session state flags, style options and two news service flags.
 */
using Allabex.Core.Configuration;
using Allabex.IdentityModel.Configuration;
using Allabex.WebNext.Core.Configuration;

namespace Allabex.WebNext.Core
{
    public class SystemInfoDto
    {
        public string AppName { get; set; }
        public string Version { get; set; }
        public string AjaxConnectTimeout { get; set; }
        public string PacketSize_IL { get; set; }
        public AuthorizationType AuthorizationMask { get; set; }
        public AuthorizationType AuthorizationType { get; set; }
        public bool UseAuthorizationService { get; set; }
        public AuthenticationMethod AuthenticationMethod { get; set; }
        public bool AllowRecoveryPassword { get; set; }
        public bool UseAuthenticationService { get; set; }
        public bool IsAuthenticated { get; set; }
        public bool SuggestSwitchAccount { get; set; }
        public bool IsInsideEnvironment { get; set; }
        public AppStyleOptions AppStyleOptions { get; set; }
        public bool UseDeprecatedNewsService { get; set; }
        public bool UseNewsService { get; set; }
    }
}
