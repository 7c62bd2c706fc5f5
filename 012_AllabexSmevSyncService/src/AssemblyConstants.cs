/*
 * Holds the company and product names as fixed string constants.
 */
namespace Allabex.Smev.Sync.Service
{
    public static class AssemblyConstants
    {
        public const string APP_DATA_COMPANY = "Allabex";
        public const string APP_DATA_PRODUCT = "MsuService";
    }
}
