/*
 * Pairs the OrgName string with a raw emblem settings property value.
 */
namespace Allabex.WebNext.Core
{
    public class NavigatorEmblemInfoDto
    {
        public string OrgName;
        public string EmblemSettingsPropertyValue;
    }
}
