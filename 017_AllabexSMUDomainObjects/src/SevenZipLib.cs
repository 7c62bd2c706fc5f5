/*
 * Runs SevenZipArchiver's static constructor on demand, so its type setup is finished before any
 * archiving starts.
 */
using Allabex.Core.Chips.Archivers;

namespace Allabex.SMU.DomainObjects
{
    public static class SevenZipLib
    {
        public static void Initialize()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SevenZipArchiver).TypeHandle);
        }
    }
}
