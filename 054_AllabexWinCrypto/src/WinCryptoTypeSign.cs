using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Allabex.WinCrypto.XML;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Вид подписи (простая, хэш, PKCS7, CAdES): общая часть - аргументы, криптопровайдер
    /// сертификата подписанта и алгоритм хэширования.
    /// </summary>
    internal abstract class WinCryptoTypeSign : DisposableObject
    {
        private WinCryptoProvider m_cryptoProvider;

        protected WinCryptoTypeSign(WinCryptoArgs args) : this(args, false)
        {
        }

        /// <param name="args">Аргументы подписи</param>
        /// <param name="justHash">Требуется только начисление дайджеста, без создания подписи:
        /// провайдер выбирается по алгоритму хэширования, а не по контейнеру сертификата</param>
        protected WinCryptoTypeSign(WinCryptoArgs args, bool justHash)
        {
            if (args == null)
                throw new ArgumentNullException("args");
            Args = args;

            // Алгоритм хэширования: заданный явно, иначе по алгоритму подписи сертификата, иначе по умолчанию.
            string hashAlg;
            if (!String.IsNullOrEmpty(args.HashAlgOid))
                HashAlgOid = args.HashAlgOid;
            else if (args.Certificate != null && WinCryptoApi.HashAlgBySignAlg.TryGetValue(args.Certificate.SignatureAlgorithm.Value, out hashAlg))
                HashAlgOid = hashAlg;
            else
                HashAlgOid = WinCryptoConfig.DefaultHashOid;

            if (justHash || args.Certificate == null)
            {
                m_cryptoProvider = WinCryptoProvider.GetProviderByHashAlg(HashAlgOid);
            }
            else
            {
                m_cryptoProvider = new WinCryptoProvider();
                m_cryptoProvider.DetermineProvider(args.Certificate, args.StoreLocation);
            }
        }

        /// <summary>
        /// Аргументы подписи.
        /// </summary>
        public WinCryptoArgs Args { get; private set; }

        /// <summary>
        /// OID алгоритма хэширования.
        /// </summary>
        public string HashAlgOid { get; protected set; }

        /// <summary>
        /// Криптопровайдер, которым выполняются хэширование и подпись.
        /// </summary>
        protected WinCryptoProvider CryptoProvider
        {
            get { return m_cryptoProvider; }
        }

        /// <summary>
        /// Подписать данные, подпись пишется в поток signature.
        /// </summary>
        public void Sign(Stream data, Stream signature)
        {
            VerifyNotDisposed();
            SignData(data, signature);
        }

        /// <summary>
        /// Проверить подпись; при неверной подписи бросает исключение.
        /// </summary>
        public void Check(Stream data, Stream signature)
        {
            VerifyNotDisposed();
            CheckSign(data, signature);
        }

        /// <summary>
        /// Вычислить хэш данных, значение хэша пишется в поток hash.
        /// </summary>
        public void Hash(Stream data, Stream hash)
        {
            VerifyNotDisposed();
            using (var hasher = GetHasher())
            {
                var value = hasher.GetHash(data);
                hash.Write(value, 0, value.Length);
            }
        }

        /// <summary>
        /// Получить "подпись" (значение подписи) из подписанного объекта.
        /// </summary>
        public virtual byte[] GetSignature(Stream signature)
        {
            return WinCryptoSigner.ReadFullStream(signature);
        }

        protected abstract void SignData(Stream data, Stream signature);

        protected abstract void CheckSign(Stream data, Stream signature);

        /// <summary>
        /// Объект хэширования по алгоритму HashAlgOid на провайдере подписи.
        /// </summary>
        protected WinCryptoHash GetHasher()
        {
            return new WinCryptoHash(CryptoProvider, HashAlgOid);
        }

        protected static bool TryGetPrivateKeyUsagePeriod(X509Certificate2 cert, out DateTime notBefore, out DateTime notAfter)
        {
            return CertificateHelper.TryGetPrivateKeyUsagePeriod(cert, out notBefore, out notAfter);
        }

        protected override void CleanUpManagedResources()
        {
            if (m_cryptoProvider != null)
                m_cryptoProvider.Dispose();
            base.CleanUpManagedResources();
        }
    }
}
