/*
 * Closes CustomSystemSettings over SmuConfigurationSection, adding no members.
 */
using Allabex.Core;
using Allabex.Core.Configuration;

namespace Allabex.SMEV.Common.Configuration
{
    public class SmuSettings : CustomSystemSettings<SmuSettings, SmuConfigurationSection>
    {
    }
}
