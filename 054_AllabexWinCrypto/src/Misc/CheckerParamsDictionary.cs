/*
 * Exposes signature checking, hashing, certificate insertion and certificate inspection through
 * plain string dictionaries: callers pass arguments by key and get results back as key/value
 * strings. The check entry points pick a checker with GetChecker from the hash and cert keys, fill
 * a CheckParams from matching keys by reflection, run the check, and turn the result object's
 * public fields back into a dictionary. Null arguments and missing keys that are tested up front
 * raise ArgumentNullException to the caller. In most entry points, failures during the work itself
 * are logged and returned inside the result instead of being thrown. Several entry points time
 * their steps with PerformanceCounter.Lap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Allabex.Security;
using Allabex.WinCrypto.PKCS7;

// ReSharper disable InconsistentNaming

namespace Allabex.WinCrypto.Misc
{
    /// <summary>
    /// Проверка подписи и получение сведений о сертификате
    /// по параметрам, переданным в виде словаря строк
    /// </summary>
    public static class CheckerParamsDictionary
    {
		/// <summary>
		/// GetFeatureList returns this object as is, so every caller receives this same dictionary
		/// instance, holding one key with an empty value.
		/// </summary>
		static readonly Dictionary<string,string> FeatureList=new Dictionary<string, string>{{"SignatureWOCert", ""}};

        /// <summary>
        /// Checks a signature over text held in args. Only the presence of the data, signature and
        /// codePage keys is tested here. An empty or unparsable value still goes on to the try
        /// block, where an unparsable codePage falls back to 1251 and other failures end up in the
        /// returned Message.
        /// </summary>
        public static IDictionary<string, string> CheckString(IDictionary<string, string> args)
        {
			using (var perfc = new PerformanceCounter(false, true, "CheckString"))
			{   
				// These checks sit outside the try block, so they reach the caller as exceptions
				// instead of becoming a CheckStatus.
				if (args == null) throw new ArgumentNullException("args");
                if (!args.ContainsKey("data")) throw new ArgumentNullException("data in args");
				if (!args.ContainsKey("signature")) throw new ArgumentNullException("signature in args");
				if (!args.ContainsKey("codePage")) throw new ArgumentNullException("codePage in args");

                CheckStatus cs;
                try
                {
					// Any hash and cert keys in args choose the checker type here, so the same
					// call can use the plain PKCS7 checker, the separate-certificate checker or
					// the XML checker.
					using( var checker = GetChecker(args))
					{
						perfc.Lap("checker getted");
						string msg = ReadString(args, "data");
						string signature = ReadString(args, "signature");
						int codePage = ReadInt(args, "codePage") ?? 0x4E3; //0x4E3=1251 - для совместимости со старыми версиями

						perfc.Lap("data,signature,codePage");
						// Keys that match public CheckParams field names are converted onto those
						// fields; a value that fails conversion throws here and is reported
						// through the catch below.
						var checkPrms = GetTypeFromDictionary<CheckParams>(args);
						perfc.Lap("checkParams parsed");
                    
						// Encoding.GetEncoding throws for an unusable code page, e.g. codePage
						// "-1" parses to -1 and throws, which is then returned as a CheckStatus
						// message.
						Encoding encoding = Encoding.GetEncoding(codePage);
						cs = checker.Check(msg, encoding, signature, checkPrms);
						perfc.Lap("checked");
					}
                }
                catch (Exception ex)
                {
					WinCryptoNLogWrapper.ErrorFormat("args=[{0}], ex=[{1}]", args, ex);  
                    // The CheckStatus carries only the exception text in Message; its other fields
                    // keep their defaults.
                    cs = new CheckStatus { Message = ex.ToString() };
                }

				// Only the non-null public fields of CheckStatus appear as keys in the result.
				var dict= GetDictionaryFromType(cs);
				perfc.Lap("checkStatus parsed");
				return dict;
			}
        }

        /// <summary>
        /// Follows the same flow as CheckString, but data and signature arrive as streams and no
        /// codePage is read. This overload passes true as the last argument to Check, where the
        /// single-stream overload passes false.
        /// </summary>
        public static IDictionary<string, string> CheckStream(Stream data, Stream signature, IDictionary<string, string> args)
        {
			using (var perfc = new PerformanceCounter(false, true, "CheckStream1"))
			{
				if (data == null) throw new ArgumentNullException("data");
				if (signature == null) throw new ArgumentNullException("signature");
				if (args == null) throw new ArgumentNullException("args");

				CheckStatus cs;
				try
				{
					using( var checker = GetChecker(args))
					{
						perfc.Lap("checker getted");
						var checkPrms = GetTypeFromDictionary<CheckParams>(args);
						perfc.Lap("checkParams parsed");
				
						cs = checker.Check(data, signature, checkPrms, true);
						perfc.Lap("checked");
					}
				}
				catch (Exception ex)
				{
					// Stream positions are logged only for seekable streams. The cast to object
					// lets the long position and the "n/a" text share one type in the conditional.
					WinCryptoNLogWrapper.ErrorFormat("dataP=[{0}], signatureP=[{1}], args=[{2}], ex=[{3}]", data.CanSeek ? (object)data.Position : "n/a", signature.CanSeek ? (object)signature.Position : "n/a", args, ex);  
					cs = new CheckStatus { Message = ex.ToString() };
				}

				var dict= GetDictionaryFromType(cs);
				perfc.Lap("checkStatus parsed");
				return dict;
			}
        }

        /// <summary>
        /// Takes the data as a stream, but the signature as base64 text under the signature key,
        /// and decodes it into a memory stream before the check.
        /// </summary>
        public static IDictionary<string, string> CheckStream(Stream data, IDictionary<string, string> args)
        {
			using (var perfc = new PerformanceCounter(false, true, "CheckStream2"))
			{
				if (data == null) throw new ArgumentNullException("data");
				if (args == null) throw new ArgumentNullException("args");
				if (!args.ContainsKey("signature")) throw new ArgumentNullException("signature in args");
                
				CheckStatus cs;

                // Declared outside the try so the catch can log it; it stays empty if the failure
                // comes before the key is read.
                string signature = "";

				try
				{
					using( var checker = GetChecker(args))
					{
						perfc.Lap("checker getted");
						signature = ReadString(args, "signature");
						var checkPrms = GetTypeFromDictionary<CheckParams>(args);
						perfc.Lap("checkParams parsed");
                    
						// Invalid base64 throws FormatException here, which is caught and returned
						// in the CheckStatus message.
						using (var signatureMemoryStream = new MemoryStream(Convert.FromBase64String(signature)))
						{
							perfc.Lap("sig decoded");
                    
							cs = checker.Check(data, signatureMemoryStream, checkPrms, false);
							perfc.Lap("checked");
						}
					}
				}
				catch (Exception ex)
				{
					WinCryptoNLogWrapper.ErrorFormat("dataP=[{0}], signature=[{1}], args=[{2}], ex=[{3}]", data.CanSeek ? (object)data.Position : "n/a", signature, args, ex);  
					cs = new CheckStatus { Message = ex.ToString() };
				}

				var dict= GetDictionaryFromType(cs);
				perfc.Lap("checkStatus parsed");
				return dict;
			}
        }

        /// <param name="data">Декодированные из base64 данные для хэширования</param>
		/// <param name="hashAlgOid">Алгоритм хеширования (null для получения хэша по умолчанию)</param>
        public static string GetHash(Stream data, string hashAlgOid)
        {
            // With ResultInBase64 set, the bytes the signer writes to hash are turned into the
            // returned string with UTF-8. Unlike most entry points, this method does not catch
            // exceptions from Hash.
            var warg = new WinCryptoArgs
                           {
                               HashAlgOid = hashAlgOid,
                               ResultInBase64 = true
                           };
            using (var signer = new WinCryptoSignerData(warg))
            {
                using (var hash = new MemoryStream())
                {
                    signer.Hash(data, hash);
                    return Encoding.UTF8.GetString(hash.ToArray());
                }
            }
        }

        /// <summary>
        /// Добавить сертификат в подпись
        /// </summary>
        /// <param name="signature">Подпись, декодированная из base64</param>
        /// <param name="args">Дополнительные аргументы: cert из base64</param>
        public static IDictionary<string, string> AssembleSignature(Stream signature, IDictionary<string, string> args)
        {
            // The checks on args and cert throw before the try. Later failures, such as bad base64
            // or an unreadable certificate, are returned under an error key, so the result holds
            // either signature or error, never both.
            using (var perfc = new PerformanceCounter(false, true, "AssembleSignature"))
            {
                if (args == null) throw new ArgumentNullException("args");

                var dict = new Dictionary<string, string>();
                var cert = ReadString(args, "cert");
                if (string.IsNullOrEmpty(cert)) throw new ArgumentNullException("args.cert");

                try
                {
                    using (var result = new MemoryStream())
                    {
                        var certObj = new X509Certificate2(Convert.FromBase64String(cert));
                        // InsertCertToPKCS7 writes its output into result, whose bytes are
                        // base64-encoded as the signature entry.
                        Pkcs7.InsertCertToPKCS7(signature, certObj, result, true);
                        dict.Add("signature", Convert.ToBase64String(result.ToArray()));
                    }
                }
                catch (Exception ex)
                {
                    WinCryptoNLogWrapper.ErrorFormat("args=[{0}], ex=[{1}]", args, ex);
                    dict.Add("error", ex.ToString());
                }
                perfc.Lap("signature assembled");
                return dict;
            }
        }

        /// <param name="signature">подпись, декодированная из base64</param>
        /// <param name="args">Дополнительные аргументы (null==null)</param>
        public static IDictionary<string, string> GetCertInfoFile(Stream signature, IDictionary<string, string> args)
        {
            // Reads certificate details from a signature stream. It runs a check against empty
            // data with revocation checking off, then takes the certificate from the resulting
            // CheckStatus.
            CertInfo certInfo;
            try
            {
                CheckStatus cs;
                // A null args is accepted here, because GetChecker returns a WinCryptoCheckerPkcs7
                // for it.
                using (var checker = GetChecker(args))
                {
					CheckParams checkPrms = new CheckParams { CheckRevocation = false };
                    var data = new MemoryStream(); // пустой поток вместо данных
                    cs = checker.Check(data, signature, checkPrms, true);
                }
                certInfo = new CertInfo(cs.Certificate);
            }
            catch (Exception ex)
            {
	            WinCryptoNLogWrapper.ErrorFormat("args=[{0}], ex=[{1}]", args, ex);   
                // A failed check yields a CertInfo built from the exception text, so failures come
                // back as a dictionary rather than an exception.
                certInfo = new CertInfo(ex.ToString());
            }

            return GetDictionaryFromType(certInfo);
        }

        /// <param name="args">Дополнительные аргументы: signature обязателен(null==null), cert - необязательный (null==null)</param>
        public static IDictionary<string, string> GetCertInfo(IDictionary<string, string> args)
		{
            if (args == null)
				throw new ArgumentNullException("args");

            // Declared before the try so the catch can log whatever had been read when the failure
            // occurred.
            CertInfo certInfo;
			string signature = string.Empty;
			string cert = string.Empty;
			
            try
            {
                using (var checker = GetChecker(args))
				{
					var checkPrms = new CheckParams { CheckRevocation = false };

                    signature = ReadString(args, "signature");
					cert = ReadString(args, "cert");

                    // A non-empty cert takes precedence: that certificate is parsed directly, and
                    // the signature is neither decoded nor checked, even if it is present.
                    if (!string.IsNullOrEmpty(cert))
                    {
                        certInfo = new CertInfo(new X509Certificate2(Convert.FromBase64String(cert)));
                    }

					else
					{
                        // A missing signature key gives null here. Convert.FromBase64String(null)
                        // then throws ArgumentNullException, which the catch turns into a CertInfo
                        // message.
                        using (var signatureMemoryStream = new MemoryStream(Convert.FromBase64String(signature)))
						{
							CheckStatus cs;
							var data = new MemoryStream(); // пустой поток вместо данных
							cs = checker.Check(data, signatureMemoryStream, checkPrms, false);

							certInfo = new CertInfo(cs.Certificate);
						}
					}
				}
            }
            catch (Exception ex)
            {
                WinCryptoNLogWrapper.ErrorFormat("args=[{0}], ex=[{1}], signature=[{2}], cert=[{3}]", args, ex, signature, cert);   
                certInfo = new CertInfo(ex.ToString());
            }

            return GetDictionaryFromType(certInfo);
        }

        public static IDictionary<string, string> GetFeatureList()
        {
            return FeatureList;
        }

		/// <summary>
		/// Chooses the checker from args. Non-empty hash and cert together give an XML checker,
		/// cert alone gives WinCryptoCheckerPkcs7sepCert, and anything else gives
		/// WinCryptoCheckerPkcs7. Empty values count as absent, so {hash="", cert=""} yields
		/// WinCryptoCheckerPkcs7, and a hash without a cert is ignored.
		/// </summary>
		private static WinCryptoChecker GetChecker(IDictionary<string, string> args)
		{
			if(args==null)
                    return new WinCryptoCheckerPkcs7();

			string xml=null;
			if (args.ContainsKey("hash"))
			{
				xml=ReadString(args, "hash");
				if(string.IsNullOrEmpty(xml))xml=null;
			}

			string cert = null;
			if(args.ContainsKey("cert"))
			{
				cert=ReadString(args, "cert");
				if(string.IsNullOrEmpty(cert))cert=null;
			}


			bool isXml=xml!=null && cert!=null;
			bool isSepCert=cert!=null;

			if (isXml)
			{
				// The hash value gets an XML declaration naming windows-1251 prepended. The
				// Encoding passed alongside it comes separately from codePage, defaulting to 1251.
				var signature = "<?xml version=\"1.0\" encoding=\"windows-1251\"?>" + xml;
				var codePage = ReadInt(args, "codePage") ?? 0x4E3; //0x4E3=1251 - для совместимости со старыми версиями
				Encoding encoding = Encoding.GetEncoding(codePage);
				
				return new WinCryptoCheckerXml(signature, cert, encoding);
			}
			if (isSepCert)
                    return new WinCryptoCheckerPkcs7sepCert(cert);
			
			return new WinCryptoCheckerPkcs7();
		}

        /// <summary>
        /// Конвертит содержимое простого словаря в обьект типа T
        /// </summary>
        /// <typeparam name="T">Результирующий тип</typeparam>
        /// <param name="d">Словарь параметров</param>
        /// <returns>Сконвертированный обьект</returns>
        private static T GetTypeFromDictionary<T>(IDictionary<string, string> d) where T : new()
        {
            T res = new T();

            if (d == null)
                return res;

            // GetFields() returns only public fields, so properties and non-public fields are
            // never filled. Keys must match field names under the dictionary's own comparer.
            var fields = typeof(T).GetFields();
            foreach (var f in fields)
            {
                // Missing or empty values leave the default set by new T().
                if(!d.ContainsKey(f.Name) || string.IsNullOrEmpty(d[f.Name]))continue;
                if (d.ContainsKey(f.Name) && !string.IsNullOrEmpty(d[f.Name]))
                    try
                    {

						// Nullable types are unwrapped so Convert.ChangeType can target them: for
						// a bool? field, "true" converts to bool true and is then stored in the
						// field.
						var valType = Nullable.GetUnderlyingType(f.FieldType) ?? f.FieldType;
						var val = d[f.Name] == null ? null : Convert.ChangeType(d[f.Name], valType);
                        f.SetValue(res, val);
                    }
                    catch (Exception ex)
                    {
                        // Conversion errors are logged with the value and field, then rethrown;
                        // the calling entry points catch them and return the message.
                        WinCryptoNLogWrapper.ErrorFormat("GetTypeFromDictionary: Ошибка конвертирования значения [{0}] для поля [{1}] типа [{2}] класса [{3}] ex=[{4}]", d[f.Name], f.Name, f.FieldType, typeof(T), ex);
                        throw;
                    }
            }
            
            return res;
        }

        /// <summary>
        /// Конвертит содержимое обьекта типа T в простой словарь
        /// </summary>
        /// <typeparam name="T">Тип обьекта</typeparam>
        /// <param name="obj">Обьект для коневертации</param>
        /// <returns>Простой словарь</returns>
        private static IDictionary<string, string> GetDictionaryFromType<T>(T obj)
        {
            // Fields are read from typeof(T), the static type, so fields declared only on a
            // subclass of the runtime object are not included.
            var d = new Dictionary<string, string>();
            if (obj == null)
                return d;

            foreach (var f in typeof(T).GetFields())
            {
                try
                {
                    var val = f.GetValue(obj);
                    // Null fields are left out rather than stored; other values go through
                    // ToString, so a bool true becomes "True".
                    if (val != null)
                        d.Add(f.Name, val.ToString());
                }
                catch(Exception ex)
                {
                    WinCryptoNLogWrapper.ErrorFormat("Ошибка конвертирования значения [{0}] для поля [{1}] типа [{2}] класса [{3}] ex=[{4}]", f.GetValue(obj), f.Name, f.FieldType, typeof(T), ex);
                    throw;
                }
            }

            return d;
        }

        /// <summary>
        /// Returns null when the key is missing or its value is not a decimal int. For example,
        /// "1251" gives 1251, but "0x4E3" or "" give null, which lets callers supply a default with
        /// ??.
        /// </summary>
        private static int? ReadInt(IDictionary<string, string> d, string name)
        {
            int? result = null;
            int value;
            if (d.ContainsKey(name) && int.TryParse(d[name], out value))
                result = value;
            return result;
        }

        /// <summary>
        /// Returns null for a missing key; d itself must not be null.
        /// </summary>
        private static string ReadString(IDictionary<string, string> d, string name)
        {
            string result = null;
            if (d.ContainsKey(name))
                result = d[name];
            return result;
        }
    }
}
