#if NETFRAMEWORK
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Compiler polyfill: lets net48 builds compile records and init accessors (the type ships with .NET 5+).
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
#endif
