/*
 * Runs SevenZipArchiver's static constructor when Initialize is called, instead of at that type's
 * first use.
 */
using System.Runtime.CompilerServices;
namespace Allabex.SMEV.DomainObjects
{
    public static class SevenZipLib
    {
        public static void Initialize()
        {
            // A type initializer runs only once, so later calls do not rerun it.
            RuntimeHelpers.RunClassConstructor(typeof (Allabex.Core.Chips.Archivers.SevenZipArchiver).TypeHandle);
        }
    }
}
