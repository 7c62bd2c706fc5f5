/*
 * Saves the Administrator utility's operation list and access-profile list as XML files in the
 * executable's directory, and reads them back. Profile passwords are DES-encrypted on the way out
 * and decrypted on the way in. SerializeUserProfile writes copies of the accounts with Encrypt
 * applied to each password. The parameterless DeserializeUserProfile reads the same file and runs
 * Decrypt over every password, so both sides depend on the same key material from MakeKey. Encrypt
 * and Decrypt share one static DES provider, which they create on demand if no instance has been
 * constructed. The remaining static helpers scan a folder for update items and compare two such
 * lists in either direction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Principal;
using Allabex.Core.MonoControls;

namespace Allabex.ApplicationUpdate.Mono
{
    /// <summary>
    /// Класс реализует необходимые операции в утилите Administrator
    /// </summary>
    public class AdminTools
    {
        // Переменная для кодирования паролей доступа к источнику
        static DESCryptoServiceProvider m_dESCryptoServiceProvider;
        /// <summary>
        /// Key and IV phrases that MakeKey turns into bytes for both Encrypt and Decrypt. Changing
        /// either one means passwords saved earlier no longer decode to their original text.
        /// </summary>
        const string symkey = "<symkey>";
        const string symvector = "<symvec>";
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public AdminTools()
        {
            OperationsList = new List<Operations>();
            UserProfileList = new List<UserAccount>();
            // Each construction replaces the shared static provider. The static methods also
            // create it on demand, so they work without an instance.
            m_dESCryptoServiceProvider = new DESCryptoServiceProvider();
        }
        /// <summary>
        /// Список операций
        /// </summary>
        public List<Operations> OperationsList
        {
            get;
            private set;
        }
        /// <summary>
        /// Список профайлов доступа
        /// </summary>
        public List<UserAccount> UserProfileList
        {
            get;
            private set;
        }
        /// <summary>
        /// Сериализация списка операций
        /// </summary>
        /// <param name="list">Список операций</param>
        public static void SerializeOperations(List<Operations> list)
        {
            try
            {
                // The file sits next to the executable, so saving needs write access to that
                // directory. FileMode.Create truncates any existing file.
                string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), AppUpdateConstants.OperationsFileName);
                // Сериализатор.
                XmlSerializer x = new XmlSerializer(typeof(List<Operations>));
                //...и запись. 
                using (FileStream fs = new FileStream(file, FileMode.Create))
                {
                    x.Serialize(fs, list);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether from the path, the serializer or the stream, is rethrown
                // wrapped, with the cause kept as InnerException.
                throw new Exception("Ошибка при сериализации", ex);
            }
        }
        /// <summary>
        /// Сериализация списка профайлов доступа
        /// </summary>
        /// <param name="list">Список профайлов доступа</param>
        public static void SerializeUserProfile(List<UserAccount> list)
        {
            try
            {
                string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), AppUpdateConstants.UserAccountFileName);
                // Сериализатор.
                List<UserAccount> l1 = new List<UserAccount>();
                // The copies get encrypted passwords, so the caller's accounts keep their
                // plaintext in memory. Only these five properties are carried into the copies that
                // get written.
                foreach (UserAccount l in list)
                {
                    UserAccount userAccount = new UserAccount()
                    {
                        UserName = l.UserName,
                        Password = Encrypt(l.Password),
                        Domain = l.Domain,
                        Comment = l.Comment,
                        Order = l.Order
                    };
                    l1.Add(userAccount);
                }
                XmlSerializer x = new XmlSerializer(typeof(List<UserAccount>));
                //...и запись. 
                FileStream fs = new FileStream(file, FileMode.Create);
                x.Serialize(fs, l1);
                fs.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при сериализации", ex);
            }
        }
        /// <summary>
        /// Десериализация списка операций
        /// </summary>
        /// <returns>Список операций</returns>
        public static List<Operations> DeserializeOperations()
        {
            try
            {
                string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), AppUpdateConstants.OperationsFileName);
                // Reads the default file next to the executable. A missing file yields an empty
                // list, not an error.
                return DeserializeOperations(file);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при десериализации", ex);
            }
        }
        /// <summary>
        /// Десериализация списка операций
        /// </summary>
        /// <returns>Список операций</returns>
        public static List<Operations> DeserializeOperations(string filepath)
        {
            List<Operations> list = new List<Operations>();
            try
            {
                // путь к файлу 
                string file = filepath;
                // A missing file returns an empty list, so the first run works before anything has
                // been saved.
                if (!File.Exists(file))
                    return new List<Operations>();
                // Сериализатор.

                XmlSerializer x = new XmlSerializer(typeof(List<Operations>));
                //...и чтение. 
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    list = (List<Operations>)x.Deserialize(fs);
                    fs.Close();
                }
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при десериализации", ex);
            }
        }
        /// <summary>
        /// Десериализация списка профайлов доступа
        /// </summary>
        /// <returns>Список профайлов доступа</returns>
        public static List<UserAccount> DeserializeUserProfile()
        {
            try
            {
                string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), AppUpdateConstants.UserAccountFileName);
                // Passes true because SerializeUserProfile always stores encrypted passwords.
                return DeserializeUserProfile(file, true);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при десериализации", ex);
            }
        }
        /// <summary>
        /// Десериализация списка профайлов доступа
        /// </summary>
        /// <returns>Список профайлов доступа</returns>
        public static List<UserAccount> DeserializeUserProfile(string filepath, bool useDecrypt)
        {
            List<UserAccount> list = new List<UserAccount>();
            try
            {
                // путь к файлу 
                string file = filepath;
                if (!File.Exists(file))
                    return new List<UserAccount>();
                // Сериализатор.

                XmlSerializer x = new XmlSerializer(typeof(List<UserAccount>));
                //...и чтение. 
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    list = (List<UserAccount>)x.Deserialize(fs);
                    fs.Close();
                }
                // With false, passwords stay as the Base64 ciphertext found in the file. With
                // true, Decrypt turns any password it cannot decode into an empty string instead
                // of failing the whole load.
                if (useDecrypt)
                {
                    foreach (UserAccount l in list)
                        l.Password = Decrypt(l.Password);
                }
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при десериализации", ex);
            }
        }
        /// <summary>
        /// Кодировать пароль
        /// </summary>
        /// <param name="decryptedString"></param>
        /// <returns></returns>
        public static string Encrypt(string decryptedString)
        {
            try
            {
                // Null and empty both map to empty, and Decrypt maps empty back to empty, so blank
                // passwords round-trip without touching DES.
                if (String.IsNullOrEmpty(decryptedString))
                    return String.Empty;
                // The UTF-8 encoding here must match the UTF-8 decoding in Decrypt.
                byte[] arrInput = Encoding.UTF8.GetBytes(decryptedString);

                // Key and IV are rebuilt from the constant phrases on each call. DES needs 8 bytes
                // for each, which is the length MakeKey returns.
                byte[] key = MakeKey(symkey);

                byte[] vector = MakeKey(symvector);

                if (m_dESCryptoServiceProvider == null)
                    m_dESCryptoServiceProvider = new DESCryptoServiceProvider();
                ICryptoTransform dESCryptoServiceProviderTransformCreateEncryptor = m_dESCryptoServiceProvider.CreateEncryptor(key, vector);
                using (MemoryStream memoryStream = new MemoryStream())
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProviderTransformCreateEncryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(arrInput, 0, arrInput.Length);
                    // Closing the CryptoStream flushes the final padded block into memoryStream;
                    // reading the array before this would miss that block. MemoryStream.ToArray
                    // still works after the stream is closed.
                    cryptoStream.Close();

                    return Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            catch (Exception)
            {
                // Any failure yields an empty string, which SerializeUserProfile then stores as
                // that account's password.
                return "";
            }
        }
        /// <summary>
        /// Раскодировать пароль
        /// </summary>
        /// <param name="encryptedString"></param>
        /// <returns></returns>
        public static string Decrypt(string encryptedString)
        {
            try
            {
                if (String.IsNullOrEmpty(encryptedString))
                    return String.Empty;
                // Input must be the Base64 text produced by Encrypt. Malformed text throws here
                // and ends in the catch, returning an empty string.
                byte[] arrInput = Convert.FromBase64String(encryptedString);

                byte[] key = MakeKey(symkey);

                byte[] vector = MakeKey(symvector);

                if (m_dESCryptoServiceProvider == null)
                    m_dESCryptoServiceProvider = new DESCryptoServiceProvider();
                ICryptoTransform dESCryptoServiceProviderTransformCreateDecryptor =
                  m_dESCryptoServiceProvider.CreateDecryptor(key, vector);
                using (MemoryStream memoryStream = new MemoryStream())
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProviderTransformCreateDecryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(arrInput, 0, arrInput.Length);
                    // Closing processes the last block and strips its padding before the plaintext
                    // bytes are read out.
                    cryptoStream.Close();
                    return Encoding.UTF8.GetString(memoryStream.ToArray());
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// Получить блок кода
        /// </summary>
        /// <param name="phrase"></param>
        /// <returns></returns>
        static byte[] MakeKey(string phrase)
        {
            try
            {
                // Each char is cast to a byte, which keeps only its low 8 bits, so only characters
                // below U+0100 map one to one.
                char[] charray = phrase.ToCharArray();
                int iLength = charray.GetLength(0);
                byte[] barray = new byte[iLength];

                int i;
                for (i = 0; i < iLength; i++)
                {
                    barray[i] = (byte)charray[i];
                }
                byte[] fb = new byte[8];

                SHA1CryptoServiceProvider sha1CryptoServiceProvider = new SHA1CryptoServiceProvider();
                // TransformBlock reads exactly the first 8 bytes of barray and writes 8 bytes into
                // fb, the length DES needs for key and IV. A phrase shorter than 8 characters
                // makes this throw.
                sha1CryptoServiceProvider.TransformBlock(barray, 0, 8, fb, 0);
                return fb;
            }
            catch (Exception)
            {
                // On failure the user sees a message box and gets an empty array back.
                // CreateEncryptor or CreateDecryptor then rejects that key, so Encrypt or Decrypt
                // returns an empty string.
                MessageBox.Show("Не удалось зашифровать пароль.", "Шифрование пароля", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Error);
                return new byte[0];
            }

        }
        /// <summary>
        // Получить список локальных файлов и каталогов в каталоге, без подкаталогов
        /// </summary>
        /// <param name="folder">Путь к каталогу</param>
        /// <param name="addEmptyFolder">Добавить пустые каталоги</param>
        /// <returns>Список файлов и каталогов</returns>
        public static List<Allabex.WCF.UpdateService.Common.UpdateItemInfo> GetFile(string folder, bool addEmptyFolder)
        {
            return GetFile(folder);
        }
        /// <summary>
        // Получить список локальных файлов и каталогов в каталоге, без подкаталогов
        /// </summary>
        /// <param name="folder">Путь к каталогу</param>
        /// <returns>Список файлов и каталогов</returns>
        static List<Allabex.WCF.UpdateService.Common.UpdateItemInfo> GetFile(string folder)
        {
            return Allabex.WCF.UpdateService.Common.UpdateUtils.ScanUpdateDir(folder);
        }
        /// <summary>
        /// Сравнить списки локальных файлов и каталогов
        /// </summary>
        /// <param name="source">Первичный список</param>
        /// <param name="dest">Вторичный список</param>
        /// <returns>Результат сравнения</returns>
        public static List<Allabex.WCF.UpdateService.Common.UpdateItemInfo> Compare(List<Allabex.WCF.UpdateService.Common.UpdateItemInfo> source, List<Allabex.WCF.UpdateService.Common.UpdateItemInfo> dest)
        {
            // Returns the items in source that are not in dest, judged by the item type's
            // equality; Except also drops duplicates. E.g. source {a, b} and dest {b, c} give {a}.
            return source.Except(dest).ToList();
        }
        /// <summary>
        /// Сравнить списки локальных файлов и каталогов с удалением
        /// </summary>
        /// <param name="source">Первичный список</param>
        /// <param name="dest">Вторичный список</param>
        /// <returns>Результат сравнения</returns>
        public static List<Allabex.WCF.UpdateService.Common.UpdateItemInfo> CompareDeleteDest(List<Allabex.WCF.UpdateService.Common.UpdateItemInfo> source, List<Allabex.WCF.UpdateService.Common.UpdateItemInfo> dest)
        {
            // Opposite direction: the items present only in dest. With source {a, b} and dest {b,
            // c} the result is {c}.
            return dest.Except(source).ToList();
        }
    }
}
