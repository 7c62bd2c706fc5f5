/*
 * Names two crypto library choices, WinCrypto and CryptoModule, as configuration values.
 */
namespace Allabex.UploadService.Configuration
{
    public enum WinCryptoLib
    {
        WinCrypto,
        CryptoModule
    }
}
