/*
 * Closes CustomSystemSettings over SmevConfigurationSection, adding no members.
 */
using Allabex.Core;
using Allabex.Core.Configuration;

namespace Allabex.SMEV.Common.Configuration
{
    public class SmevSettings : CustomSystemSettings<SmevSettings, SmevConfigurationSection>
    {
    }
}
