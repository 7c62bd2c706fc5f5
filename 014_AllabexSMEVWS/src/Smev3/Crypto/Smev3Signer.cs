/*
 * Creates and checks SMEV 3 XML signatures, makes detached PKCS#7 signatures and computes hashes
 * through three interchangeable crypto back ends. The abstract base defines these operations and
 * turns UTF-8 XML strings or file paths into calls on the abstract document or byte-array
 * overloads. Each subclass forwards to one library's static API and turns that library's check
 * results into a bool or an exception, depending on throwException. A static manager maps a signer
 * type to a class and returns the instance Singleton.GetInstance gives for it, with CryptoModule
 * chosen by default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.Core;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.WS.Cryptography;
using CryptoModuleCheckInfo = KSCryptoModule.CheckInfo;
using WinCryptoCheckInfo = KSWinCrypto.CheckInfo;

namespace Allabex.SMEV.WS.Smev3.Crypto
{
	/// <summary>
	/// Subclasses supply the four abstract operations; the concrete overloads here only parse or
	/// read input and delegate to them.
	/// </summary>
	public abstract class Smev3Signer
	{
		/// <summary>
		/// Рассчитать подпись СМЭВ3 для элемента XML документа
		/// </summary>
		public abstract XmlElement ComputeSmev3Signature(
			XmlElement element,
			X509Certificate2 certificate,
			string reference);

		/// <summary>
		/// Рассчитать подпись СМЭВ3 для элемента XML документа (XML строка в кодировке UTF-8)
		/// </summary>
		public XmlElement ComputeSmev3Signature(
			string xmlString,
			X509Certificate2 certificate,
			string reference)
		{
			// Parses with whitespace preserved and hands the root element of the whole document to
			// the subclass.
			XmlDocument doc = LoadXmlDocument(xmlString);
			return this.ComputeSmev3Signature(doc.DocumentElement, certificate, reference);
		}

		/// <summary>
		/// Проверить все подписи в XML документе
		/// </summary>
		/// <returns>Результат проверки подписей и сертификатов в них</returns>
		public abstract bool CheckSignatures(
			XmlDocument document,
			bool checkCertificates,
			bool throwException);

		/// <summary>
		/// Проверить все подписи в XML документе (XML строка в кодировке UTF-8)
		/// </summary>
		/// <returns>Результат проверки подписей и сертификатов в них</returns>
		public bool CheckSignatures(
			string xmlString,
			bool checkCertificates,
			bool throwException)
		{
			XmlDocument doc = LoadXmlDocument(xmlString);
			return this.CheckSignatures(doc, checkCertificates, throwException);
		}

		/// <summary>
		/// Whitespace is kept because XML signature digests are computed over text that includes
		/// it, so dropping it could make valid signatures fail to check; malformed XML makes
		/// LoadXml throw.
		/// </summary>
		protected XmlDocument LoadXmlDocument(string xmlString)
		{
			XmlDocument doc = new XmlDocument
			{
				PreserveWhitespace = true
			};
			doc.LoadXml(xmlString);
			return doc;
		}

		/// <summary>
		/// Подписать файл простой усиленной подписью PKCS7
		/// </summary>
		/// <param name="file">Путь к подписываемому файлу</param>
		/// <param name="certificate">Сертификат, с помощью которого будет производиться подпись</param>
		/// <param name="storeLocation">Расположение сертификата (напр. StoreLocation.LocalMachine)</param>
		/// <returns>Путь к подписанному файлу</returns>
		public string SignPKCS7Detached(string file, X509Certificate2 certificate, StoreLocation storeLocation)
		{
			// The signature is written next to the input, so a.xml gives a.xml.sig, replacing any
			// existing file of that name; the whole input is read into memory first.
			string sigFilePath = file + ".sig";
			byte[] data = File.ReadAllBytes(file);
			byte[] sigData = this.SignPKCS7Detached(data, certificate, storeLocation);
			File.WriteAllBytes(sigFilePath, sigData);
			return sigFilePath;
		}

		/// <summary>
		/// Подписать массив данных простой усиленной подписью PKCS7
		/// </summary>
		/// <param name="certificate">Сертификат, с помощью которого будет производиться подпись</param>
		/// <param name="storeLocation">Расположение сертификата (напр. StoreLocation.LocalMachine)</param>
		public abstract byte[] SignPKCS7Detached(byte[] data, X509Certificate2 certificate, StoreLocation storeLocation);

		/// <summary>
		/// Рассчитать хэш массива данных в Base64
		/// </summary>
		/// <param name="certificate">Сертификат, с помощью которого будет производиться подпись</param>
		public abstract string ComputeHashB64(byte[] data, X509Certificate2 certificate);
	}

	/// <summary>
	/// Inherits from the WinCrypto signer but overrides all four operations, so every call goes to
	/// KSCryptoModule rather than KSWinCrypto.
	/// </summary>
	public class Smev3SignerCM : Smev3SignerWC
	{
		public override XmlElement ComputeSmev3Signature(
			XmlElement element,
			X509Certificate2 certificate,
			string reference)
		{
			// The store flag comes from Smev3SignerManager.IsLocalStore, which is true only on
			// Windows, so the same call behaves differently by platform.
			return KSCryptoModule.ComputeSmev3Signature(element, certificate, true, Smev3SignerManager.IsLocalStore, reference);
		}

		public override bool CheckSignatures(XmlDocument document, bool checkCertificates, bool throwException)
		{
			var checkInfos = KSCryptoModule.CheckSign(document, checkCertificates);
			// A null IsMathValid counts as a failure, while an empty result list passes because
			// All is true on an empty sequence.
			if (checkInfos.All(info => info.IsMathValid.HasValue && info.IsMathValid.Value))
			{
				if (checkCertificates)
					return CheckCertificates(checkInfos, throwException);

				return true;
			}
			else
			{
				if (throwException)
				{
					// Collects the non-empty MathMessage of every entry, not only the failed ones,
					// joined by single spaces; with no messages, the exception text is empty.
					string message = string.Join(" ",
						checkInfos
							.Select(info => info.MathMessage)
							.Where(msg => !string.IsNullOrEmpty(msg)));
					throw new SignatureCheckException(message);
				}

				return false;
			}
		}

		private static bool CheckCertificates(List<CryptoModuleCheckInfo> checkInfos, bool throwException)
		{
			// Null or empty input passes; otherwise each entry needs IsChainValid to be true, and
			// a null value counts as a failure.
			if (checkInfos == null || checkInfos.Count == 0)
				return true;
			else if (checkInfos.All(info => info.IsChainValid.HasValue && info.IsChainValid.Value))
				return true;
			else
			{
				if (throwException)
				{
					string message = string.Join(" ",
						checkInfos
							.Select(info => info.ChainMessage)
							.Where(msg => !string.IsNullOrEmpty(msg)));
					throw new CertificatesVerifyException(message);
				}

				return false;
			}
		}

		public override byte[] SignPKCS7Detached(byte[] data, X509Certificate2 certificate, StoreLocation storeLocation)
		{
			return KSCryptoModule.SignPKCS7Detached(data, certificate, storeLocation);
		}

		public override string ComputeHashB64(byte[] data, X509Certificate2 certificate)
		{
			return KSCryptoModule.ComputeHashB64(data, certificate);
		}
	}

	public class Smev3SignerCPN : Smev3Signer
	{
		public override XmlElement ComputeSmev3Signature(
			XmlElement element,
			X509Certificate2 certificate,
			string reference)
		{
			// The single reference is wrapped in a one-element array for Smev3Sign.
			return Smev3Sign.ComputeSmev3Signature(element, certificate, true, new string[] { reference });
		}

		public override bool CheckSignatures(XmlDocument document, bool checkCertificates, bool throwException)
		{
			bool isOk;
			List<X509Certificate2> certificates;

			// Smev3Sign reports only overall validity plus the signing certificates, so a failed
			// check throws an exception with no message.
			isOk = Smev3Sign.CheckSignatures(document, out certificates);
			if (isOk)
			{
				if (checkCertificates)
					return CheckCertificates(certificates, throwException);

				return true;
			}
			else
			{
				if (throwException)
					throw new SignatureCheckException();

				return false;
			}
		}

		private static bool CheckCertificates(List<X509Certificate2> certificates, bool throwException)
		{
			if (certificates == null || certificates.Count == 0)
				return true;
			else
			{
				// Each certificate is checked with X509Certificate2.Verify, which uses the
				// platform's basic chain policy; the ones that fail are passed to the exception.
				List<X509Certificate2> verifyFails = certificates.Where(certificate => !certificate.Verify()).ToList();
				if (verifyFails.Count == 0)
					return true;
				else
				{
					if (throwException)
						throw new CertificatesVerifyException(verifyFails);

					return false;
				}
			}
		}

		public override byte[] SignPKCS7Detached(byte[] data, X509Certificate2 certificate, StoreLocation storeLocation)
		{
			// storeLocation is ignored because Smev3Sign takes only the data and the certificate.
			return Smev3Sign.SignPKCS7Detached(data, certificate);
		}

		public override string ComputeHashB64(byte[] data, X509Certificate2 certificate)
		{
			return Smev3Sign.ComputeHashB64(data, certificate);
		}
	}

	public static class Smev3SignerManager
	{
		/// <summary>
		/// Maps each signer type to its class; it is filled in the static constructor through
		/// Register.
		/// </summary>
		private static readonly Dictionary<Smev3SignerType, Type> Dict = new Dictionary<Smev3SignerType, Type>();

		static Smev3SignerManager()
		{
			// All three types are registered before CryptoModule becomes the default, and
			// WinCryptoLog is initialized when the manager is first used.
			Register<Smev3SignerWC>(Smev3SignerType.WinCrypto);
			Register<Smev3SignerCPN>(Smev3SignerType.CryptoProNet);
			Register<Smev3SignerCM>(Smev3SignerType.CryptoModule);
			SignerType = Smev3SignerType.CryptoModule;
			WinCryptoLog.InitializeLog();
		}

		private static void Register<T>(Smev3SignerType type)
			where T : Smev3Signer
			=> Dict[type] = typeof(T);

		public static Smev3Signer GetSigner(Smev3SignerType type)
		{
			var smev3SignerType = GetSignerType(type);
			var instance = Singleton.GetInstance(smev3SignerType);
			return (Smev3Signer)instance;
		}

		private static Type GetSignerType(Smev3SignerType type)
		{
			if (Dict.TryGetValue(type, out Type result))
				return result;
			// An unregistered enum value throws a plain Exception with no message.
			throw new Exception();
		}

		public static Smev3SignerType SignerType { get; set; }

		/// <summary>
		/// Resolved on every access, so it follows the current SignerType.
		/// </summary>
		public static Smev3Signer Signer => GetSigner(SignerType);

		/// <summary>
		/// Windows uses the machine store and other platforms use the current user's store;
		/// IsLocalStore applies the same test.
		/// </summary>
		public static StoreLocation LocalStoreLocation => OSEnvironment.Platform.IsWindows ? StoreLocation.LocalMachine : StoreLocation.CurrentUser;

		public static bool IsLocalStore => OSEnvironment.Platform.IsWindows;
	}

	public class Smev3SignerWC : Smev3Signer
	{
		public override XmlElement ComputeSmev3Signature(
			XmlElement element,
			X509Certificate2 certificate,
			string reference)
		{
			// Both flags are passed as true here, whereas the module signer takes the store flag
			// from the platform.
			return KSWinCrypto.ComputeSmev3Signature(element, certificate, true, true, reference);
		}

		public override bool CheckSignatures(XmlDocument document, bool checkCertificates, bool throwException)
		{
			// Uses the same acceptance rules as the module signer: a null IsMathValid fails, and
			// an empty result list passes.
			var checkInfos = KSWinCrypto.CheckSign(document, checkCertificates, null, null);
			if (checkInfos.All(info => info.IsMathValid.HasValue && info.IsMathValid.Value))
			{
				if (checkCertificates)
					return CheckCertificates(checkInfos, throwException);

				return true;
			}
			else
			{
				if (throwException)
				{
					string message = string.Join(" ", checkInfos.Select(info => info.MathMessage).
						Where(msg => !string.IsNullOrEmpty(msg)));
					throw new SignatureCheckException(message);
				}

				return false;
			}
		}

		private static bool CheckCertificates(List<WinCryptoCheckInfo> checkInfos, bool throwException)
		{
			if (checkInfos == null || checkInfos.Count == 0)
				return true;
			else if (checkInfos.All(info => info.IsChainValid.HasValue && info.IsChainValid.Value))
				return true;
			else
			{
				if (throwException)
				{
					string message = string.Join(" ",
						checkInfos
							.Select(info => info.ChainMessage)
							.Where(msg => !string.IsNullOrEmpty(msg)));
					throw new CertificatesVerifyException(message);
				}

				return false;
			}
		}

		public override byte[] SignPKCS7Detached(byte[] data, X509Certificate2 certificate, StoreLocation storeLocation)
		{
			return KSWinCrypto.SignPKCS7Detached(data, certificate, storeLocation);
		}

		public override string ComputeHashB64(byte[] data, X509Certificate2 certificate)
		{
			return KSWinCrypto.ComputeHashB64(data, certificate);
		}
	}
}
