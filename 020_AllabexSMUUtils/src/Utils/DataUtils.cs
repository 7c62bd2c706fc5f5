using Allabex.Core.Utils;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Утилиты для работы с данными.
    /// </summary>
    public static class DataUtils
    {
        /// <summary>
        /// Идентификатор новой записи.
        /// </summary>
        public static int NewLink
        {
            // -1 marks a record that has not been saved yet.
            get { return -1; }
        }

        /// <summary>
        /// Признак того, что требуется создать запись.
        /// </summary>
        /// <param name="link">Идентификатор записи.</param>
        /// <returns><see langword="False"/> - если запись уже существует.</returns>
        public static bool IsNewLink(this int link)
        {
            // Zero also counts as new, not only -1.
            return link <= 0;
        }

    }
}
