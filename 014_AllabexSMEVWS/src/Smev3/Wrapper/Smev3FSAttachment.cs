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
    /// Определяет поля для вложения, расположенного в файловом хранилище.
    /// </summary>
    /// <remarks>
    /// SMEV 3.3.2.3
    /// </remarks>
    public class Smev3FSAttachment
    {
        /// <summary>
        /// Определяет uuid.
        /// </summary>
        /// <value>Uuid.</value>
        public string Uuid { get; set; }

        /// <summary>
        /// Определяет имя пользователя.
        /// </summary>
        /// <remarks>
        /// SMEV 3.3.2.3.1
        /// </remarks>
        public string UserName { get; set; }

        /// <summary>
        /// Определяет пароль.
        /// </summary>
        /// <remarks>
        /// SMEV 3.3.2.3.2
        /// </remarks>
        public string Password { get; set; }

        /// <summary>
        /// Определяет имя файла.
        /// </summary>
        /// <remarks>
        /// SMEV 3.3.2.3.3
        /// </remarks>
        public string FileName { get; set; }
    }
}
