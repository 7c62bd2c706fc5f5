/*
 * Scopes a stored setting to the current user (0) or to all users (-1).
 */
using System;

namespace Allabex.SMEV.DomainObjects.Adapters
{
    [Serializable]
    public enum SettingsUser
    {
        CURRENT_USER = 0,
        COMMON_TO_ALL = -1
    }
}
