using System;
using System.ComponentModel;
using System.Security.Cryptography;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// The errors of the Windows crypto API as the tasks report them. The crypto library (054) is built for the
    /// desktop framework only, so what these tasks use of it stands here: the exception of an error code, with the
    /// system's text of the code, a hint for the codes users meet most, and the code with the call that failed.
    /// </summary>
    public static class WinCryptoApi
    {
        public const int CRYPT_E_HASH_VALUE = unchecked((int)0x80091007);
        public const int NTE_BAD_SIGNATURE = unchecked((int)0x80090006);
        public const int NTE_BAD_ALGID = unchecked((int)0x80090008);
        public const int CRYPT_E_UNKNOWN_ALGO = unchecked((int)0x80091002);
        public const int NTE_NO_KEY = unchecked((int)0x8009000D);
        public const int NTE_BAD_PUBLIC_KEY = unchecked((int)0x80090015);
        public const int SCARD_W_CANCELLED_BY_USER = unchecked((int)0x8010006E);
        public const int ERROR_FUNCTION_FAILED = 1627;

        /// <summary>
        /// The exception of the error <paramref name="err"/> of the call <paramref name="methodName"/>. A cancelled
        /// PIN entry is thrown (<see cref="HarakiriException"/>) rather than returned.
        /// </summary>
        public static CryptographicException GetCryptographicException(int err, string methodName)
        {
            string msg = new Win32Exception(err).Message.Trim();
            string customMsg = null;
            switch (err)
            {
                case CRYPT_E_UNKNOWN_ALGO:
                case NTE_BAD_ALGID:
                    customMsg = "Установите криптопровайдер, поддерживающий алгоритм выбранного сертификата.";
                    break;
                case CRYPT_E_HASH_VALUE:
                case NTE_BAD_SIGNATURE:
                    customMsg = "Неверная подпись. Текущие данные отличаются от подписанных.";
                    break;
                case NTE_NO_KEY:
                    customMsg = "Проверьте, вставлен ли носитель закрытого ключа в компьютер. Возможно, необходимо удалить сохраненные пароли контейнеров закрытых ключей.";
                    break;
                case NTE_BAD_PUBLIC_KEY:
                    customMsg = "Возможно, превышено число попыток ввода пароля контейнера закрытого ключа.";
                    break;
                case ERROR_FUNCTION_FAILED:
                    customMsg = "Возможно, вышел срок действия лицензии криптопровайдера.";
                    break;
                case SCARD_W_CANCELLED_BY_USER:
                    throw new HarakiriException("Не удалось получить доступ к контейнеру закрытого ключа, некорректный пин-код.");
            }
            if (!string.IsNullOrEmpty(customMsg))
                customMsg = customMsg + Environment.NewLine;
            return new CryptographicException(string.Format("{0}{1}{4}{1}{2}: {3}", msg, Environment.NewLine, err.ToString("X"), methodName, customMsg));
        }

        /// <summary>
        /// Thrown instead of returned when the user cancels the PIN entry.
        /// </summary>
        public class HarakiriException : Exception
        {
            public HarakiriException(string message)
                : base(message)
            {
            }
        }
    }
}
