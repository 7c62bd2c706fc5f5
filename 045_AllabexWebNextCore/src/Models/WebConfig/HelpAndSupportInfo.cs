/*
 * Holds help and support link addresses as init-only strings, and NAME exposes the class name as a
 * constant string.
 */
namespace Allabex.WebNext.Core.Models.WebConfig
{
    public class HelpAndSupportInfo
    {
        public const string NAME = nameof(HelpAndSupportInfo);

        public string UserManualUrl { get; init; }

        public string AdminManualUrl { get; init; }

        public string AboutProgramUrl { get; init; }
    }
}
