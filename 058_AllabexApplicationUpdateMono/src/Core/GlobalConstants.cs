namespace Allabex.ApplicationUpdate.Mono.Core
{
    /// <summary>
    /// Глобальные константы
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// namespace для используемых xml-ей
        /// </summary>
        public const string NAMESPACE = "http://www.allabex.example/schemas/core";
    }
}
