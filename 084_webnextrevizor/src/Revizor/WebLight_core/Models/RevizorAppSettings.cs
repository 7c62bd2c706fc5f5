using Microsoft.Extensions.Configuration;

namespace Allabex.Revizor.WebLight_core.Models
{
    /// <summary>
    /// Settings of the audit web application (the "RevizorAppSettings" section), one for the host.
    /// </summary>
    public class RevizorAppSettings
    {
        public const string NAME = nameof(RevizorAppSettings);

        /// <summary>
        /// The settings of the section; defaults when the section is missing.
        /// </summary>
        public static RevizorAppSettings Create(IConfiguration configuration)
        {
            return configuration.GetSection(NAME).Get<RevizorAppSettings>() ?? new RevizorAppSettings();
        }
    }
}
