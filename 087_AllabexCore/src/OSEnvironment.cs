
namespace Allabex.Core
{
    /// <summary>
    /// The operating system the application runs on.
    /// </summary>
    public static class OSEnvironment
    {
        public static PlatformInfo Platform { get; } = new PlatformInfo();
    }
}
