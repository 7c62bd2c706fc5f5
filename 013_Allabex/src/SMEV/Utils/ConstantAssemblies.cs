namespace Allabex.Smev.Utils
{
    public static class ConstantAssemblies
    {
        public const string DESCRIPTION = "Allabex.Smev";

        public const string COMPANY = "Примерсофт";

        public const string PRODUCT = "Allabex.Smev";

        /// <summary>
        /// Const values are copied into callers at compile time, so referencing assemblies need
        /// rebuilding after changes.
        /// </summary>
        public const string VERSION = "14.02.01.0001";

        public const string COPYRIGHT = "© ООО Примерсофт, 2009-2014. Все права защищены.";
    }
}
