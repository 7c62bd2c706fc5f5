namespace Allabex.Core.Security
{
    /// <summary>
    /// Gives the crypto service of the provider the settings name.
    /// </summary>
    public static class CryptoProvider
    {
        public static ICryptoService Resolve(CryptoSettings settings)
        {
            return new StoreCryptoService(settings);
        }
    }
}
