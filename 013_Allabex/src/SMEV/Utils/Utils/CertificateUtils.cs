using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Allabex.Core.Utils;

namespace Allabex.Smev.Utils.Utils
{
    /// <summary>
    /// Содержит методы, для работы с сертификатами
    /// </summary>
    public static class CertificateUtils
    {
        /// <summary>
        /// Возвращает сертификат по серийному номеру
        /// </summary>
        /// <param name="serialNumber">Серийный номер сертификата</param>
        /// <returns>Найденный сертификат</returns>
        public static X509Certificate2 GetCertificate(string serialNumber)
        {
            return GetCertificate(serialNumber, StoreName.My, StoreLocation.CurrentUser);
        }

        /// <summary>
        /// Возвращает сертификат по серийному номеру
        /// </summary>
        /// <param name="serialNumber">Серийный номер сертификата</param>
        /// <param name="storeName">Тип хранилища сертификатов</param>
        /// <param name="storeLocation">Тип расположения хранилища сертификатов</param>
        /// <returns>Найденный сертификат</returns>
        public static X509Certificate2 GetCertificate(string serialNumber, StoreName storeName, StoreLocation storeLocation)
        {
            // Only certificates valid right now are searched. A serial number must match exactly
            // one of them, otherwise null is returned.
            X509Store store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.OpenExistingOnly);
            
            X509Certificate2Collection objCol = store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false);

            //ищем номер сертификата в списке
            X509Certificate2Collection objCol2 = objCol.Find(X509FindType.FindBySerialNumber, serialNumber, false);

            //если найдено - возвращаем сертификат
            if (objCol2.Count == 1)
            {
                return objCol2[0];
            }

            return null;
        }

        /// <summary>
        /// Возвращает сертификат, открыв форму для его выбора
        /// </summary>
        /// <returns>Выбранный сертификат</returns>
        public static X509Certificate2 SelectCertificate()
        {
            return SelectCertificate(StoreLocation.CurrentUser, "Выберите сертификат", "Пожалуйста, выберите сертификат электронной подписи");
        }

        /// <summary>
        /// Возвращает сертификат, открыв форму для его выбора
        /// </summary>
        /// <param name="storeLocation">Тип расположения хранилища сертификатов</param>
        /// <param name="title">Заголовок формы выбора сертификата</param>
        /// <param name="message">Сообщение в форме выбора сертификата</param>
        /// <returns>Выбранный сертификат</returns>
        public static X509Certificate2 SelectCertificate(StoreLocation storeLocation, string title, string message)
        {
            X509Store store = new X509Store(storeLocation);
            store.Open(OpenFlags.ReadOnly);

            // Shows the system certificate picker. Cancelling yields an empty collection, which
            // gives null.
            X509Certificate2Collection objCol = X509Certificate2UI.SelectFromCollection(store.Certificates, title, message,
                X509SelectionFlag.SingleSelection);
            if (objCol.Count == 0)
            {
                return null;
            }
            return objCol[0];
        }

        /// <summary>
        /// Подписывает файл
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="certificate">Сертификат</param>
        public static void SignFile(string fileName, X509Certificate2 certificate)
        {
            // The whole file is loaded into memory.
            byte[] plainText = File.ReadAllBytes(fileName);
            ContentInfo contentInfo = new ContentInfo(plainText);
            // A detached signature is used, so the .sig file holds only the signature and the
            // original file stays unchanged next to it.
            SignedCms cms = new SignedCms(contentInfo, true);
            CmsSigner cmsSigner = new CmsSigner(certificate);
            // Passing false lets the signer be used without prompting for a PIN where the key
            // allows it.
            cms.ComputeSignature(cmsSigner, false);
            File.WriteAllBytes(fileName + ".sig", cms.Encode());
        }

        /// <summary>
        /// Читает информацию о подписчике из файла подписи
        /// </summary>
        /// <param name="fileName">Имя подписываемого файла</param>
        /// <param name="sigFileName">Имя файла с подписью</param>
        /// <returns>Информация о подписчике</returns>
        public static string GetSignInfo(string fileName, string sigFileName)
        {
            string signInfo = "";

            byte[] cms = File.ReadAllBytes(sigFileName);
            byte[] plainText = File.ReadAllBytes(fileName);
            ContentInfo contentInfo = new ContentInfo(plainText);
            // The content must be supplied as detached content matching the signature. Decode does
            // not verify the signature; it only parses it.
            SignedCms signCms = new SignedCms(contentInfo, true);
            signCms.Decode(cms);

            if (signCms.SignerInfos.Count == 0)
            {
                signInfo = "Подпись присутствует. Не найдена информация о подписчике.";
            }
            else
            {
                SignerInfo signerInfo = signCms.SignerInfos[0];
                if (signerInfo.Certificate != null)
                {
                    // Takes the text after the first "CN=" up to the next comma or the end of the
                    // subject.
                    Match match = Regex.Match(signerInfo.Certificate.Subject, "(?<=CN=).+?((?=,)|$)");

                    if (match.Success)
                    {
                        signInfo = match.Value;
                    }
                }
                var signInfo2 = from obj in signerInfo.SignedAttributes.Cast<CryptographicAttributeObject>()
                                where obj.Oid.FriendlyName == "Время подписания" select obj;
                CryptographicAttributeObject signingTime = signInfo2.FirstOrDefault();

                if (signingTime != null)
                {
                    Pkcs9SigningTime sTime = signingTime.Values.Cast<Pkcs9SigningTime>().FirstOrDefault();
                    if (sTime != null)
                    {
                        if (!signInfo.IsNullOrEmpty())
                        {
                            signInfo += "; ";
                        }
                        signInfo += string.Format("Время подписания: {0}", sTime.SigningTime);
                    }
                }
                if (!signInfo.IsNullOrEmpty())
                {
                    signInfo += ". ";
                }
            }
            return signInfo;
        }
    }
}
