using System.Xml.Serialization;

using Allabex.SMEV.WS.Smev3.Crypto;
using Allabex.SMEV.WS.Smev3.Proxy;
using Allabex.SMEV.WS.Smev3.Utils;

using OriginalSignerInfo = System.Security.Cryptography.Pkcs.SignerInfo;
using OriginalSignedCms = System.Security.Cryptography.Pkcs.SignedCms;

#pragma warning disable CS1591
namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    /// <summary>
    /// Определяет поля для вложения-контента.
    /// </summary>
    /// <remarks>
    /// SMEV 3.3.2.2
    /// </remarks>
    public class Smev3ContentAttachment
    {
        /// <summary>
        /// Определяет имя файла.
        /// </summary>
        /// <remarks>
        /// SMEV 3.3.2.2.1
        /// </remarks>
        public string Name { get; set; }

        /// <summary>
        /// Определяет данные, переданные в составе вложения.
        /// </summary>
        /// <remarks>
        /// SMEV 3.3.2.2.2
        /// </remarks>
        public byte[] Data { get; set; }
    }
}
