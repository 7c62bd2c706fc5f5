namespace Allabex.SMEV.WS.Smev3.Crypto
{
    /// <summary>
    /// Crypto back end that signs and checks SMEV 3 messages.
    /// </summary>
    public enum Smev3SignerType
    {
        WinCrypto,
        CryptoProNet,
        CryptoModule
    }
}
