using Allabex.Core.Security;
using Allabex.Svod.Utils.Settings.EDS;
using Allabex.Svod.Utils.Structures.EDS;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>The crypto services the signing of saved forms works with.</summary>
    public static class CryptoUtils
    {
        /// <summary>
        /// The crypto service that signs <paramref name="context"/>'s objects with the certificate <paramref name="certName"/>
        /// under <paramref name="settings"/>. Which crypto provider signs, and in what form, is shown in no part, so this refuses.
        /// </summary>
        public static BaseCryptoService CreateCryptoService(EdsSavedFormSignContext context, EdsSignSettings settings, string certName)
        {
            throw new System.NotSupportedException("Which crypto provider signs the saved forms, and in what form, is shown in no part.");
        }
    }
}
