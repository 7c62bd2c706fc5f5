using System;

namespace Allabex.SMEV.DomainObjects.Data
{
    /// <summary>
    /// Пользователи, которым нужно записывать и доставать настройки.
    /// </summary>
    [Serializable]
    public enum SettingsUser : int
    {
        /// <summary>
        /// Настройки для текущего пользователя.
        /// </summary>
        CURRENT_USER = 0,

        /// <summary>
        /// Настройки для всех пользователей.
        /// </summary>
        COMMON_TO_ALL = -1
    }
}
