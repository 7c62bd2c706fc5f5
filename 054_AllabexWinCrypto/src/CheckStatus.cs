using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Allabex.WinCrypto
{
    /// <summary>
    ///   Результат проверки сертификата.
    /// </summary>
    public class CheckStatus
    {
        public CheckStatus()
        {
            Message = "";
            // Stamps each result with the version of this assembly.
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        ///   Возвращает версию проверки. 
        /// </summary>
        public string Version;

        public bool? IsValid
        {
            get
            {
                // Only an explicit false fails; a check left null counts as passed. E.g. math true
                // and chain null gives true.
                bool? result = IsMathValid != false && IsChainValid != false && IsCertInStorage != false && IsCadesValid != false;
                // When no check ran at all the overall result is null rather than true.
                if (!IsMathValid.HasValue && !IsChainValid.HasValue && !IsCertInStorage.HasValue && !IsCadesValid.HasValue)
                {
                    result = null;
                }
                return result;
            }
        }

        /// <summary>
        ///   Получить(Установить) результат проверки подписи.
        ///   null, если проверка подписи не выполнялась, true - подпись успешно проверена, false - подпись ошибочна.
        /// </summary>
        public bool? IsMathValid;

        /// <summary>
        ///   Получить(Установить)  текстовый результат проверки подписи.
        /// </summary>
        public string MathMessage;

        /// <summary>
        ///   Получить(Установить) результат проверки цепочки сертификатов.
        ///   null, если цепочка не проверялась, true - проверка пройдена успешно, false - ошибка в сертификате.
        /// </summary>
        public bool? IsChainValid;

        /// <summary>
        ///   Получить(Установить)  текстовый результат проверки цепочки сертификатов.
        /// </summary>
        public string ChainMessage;

        /// <summary>
        ///   Получить(Установить)  результат проверки наличия сертификата в хранилище.
        ///   null, если проверка не проводилась, true - является нашим, false - не является нашим.
        /// </summary>
        public bool? IsCertInStorage;

        /// <summary>
        ///   Получить(Установить)  текстовый результат проверки наличия сертификата в хранилище.
        /// </summary>
        public string StorageMessage;

        /// <summary>
        ///   Получить(Установить) результат проверки подписи формата cades-bes.
        ///   null, если подпись формата cades не проверяется, true - подпись проверена успешно, false - ошибка проверки подписи.
        /// </summary>
        public bool? IsCadesValid;

        /// <summary>
        ///   Получить(Установить)  текстовый результат проверки подписи формата cades-bes.
        /// </summary>
        public string CadesMessage;

        /// <summary>
        ///   Код ошибки при проверке подписи
        /// </summary>
        public uint ErrorMathCode;

        /// <summary>
        ///   Код ошибки при проверке сертификата на ОКЦ и сроков действия всех сертификатов
        /// </summary>
        public uint ErrorChainCode;

        /// <summary>
        ///   Код ошибки при проверке наличия сертификата в хранилище
        /// </summary>
        public uint ErrorStorageCode;

        /// <summary>
        ///   Код ошибки при проверке подписи формата cades-bes.
        /// </summary>
        public uint ErrorCadesCode;

        /// <summary>
        ///   Получить(Установить)  итоговое общее текстовое сообщение.
        /// </summary>
        public string Message;

        /// <summary>
        ///   Сертификат
        /// </summary>
        public X509Certificate2 Certificate;

        /// <summary>
        ///   Владелец сертификата (Фамилия Имя)
        /// </summary>
        public string Fio;

        /// <summary>
        ///   Субъект сертификата (CN) 
        /// </summary>
        public string Subject;

        /// <summary>
        ///   Субъект сертификата (профильная информация)
        /// </summary>
        public string SubjectX500;

        /// <summary>
        ///   Издатель сертификата (CN)
        /// </summary>
        public string Issuer;

        /// <summary>
        ///   Издатель сертификата
        /// </summary>
        public string IssuerX500;

        /// <summary>
        ///   Серийный номер сертификата
        /// </summary>
        public string Serial;

        /// <summary>
        ///   Организация-владелец сертификата 
        /// </summary>
        public string OrganizationName;

        /// <summary>
        ///   Дополнительная информация по сертификату 
        /// </summary>
        public string ExtendedInfo;

        /// <summary>
        ///   Дата с которой сертификат действителен.
        /// </summary>
        public string NotBefore;

        /// <summary>
        ///   Дата по которую сертификат действителен.
        /// </summary>
        public string NotAfter;

        
        /// <summary>
        ///   Добавить сообщение из проверки подписи.
        /// </summary>
        /// <param name="message"> Сообщение. </param>
        public void AddMathMessage(string message)
        {
            // Messages are joined with a space and trimmed, so the first message carries no
            // leading space and a null start acts as empty.
            MathMessage = string.Format("{0} {1}", MathMessage, message).Trim();
        }

        /// <summary>
        ///   Добавить сообщение из проверки цепочки сертификатов.
        /// </summary>
        /// <param name="message"> Сообщение. </param>
        public void AddChainMessage(string message)
        {
            ChainMessage = string.Format("{0} {1}", ChainMessage, message).Trim();
        }

        /// <summary>
        ///   Добавить сообщение из проверки подписей формата cades.
        /// </summary>
        /// <param name="message"> Сообщение. </param>
        public void AddCadesMessage(string message)
        {
            CadesMessage = string.Format("{0} {1}", CadesMessage, message).Trim();
        }

        /// <summary>
        ///   Добавить сообщение из проверки наличия сертификата в хранилище.
        /// </summary>
        /// <param name="message"> Сообщение. </param>
        public void AddStorageMessage(string message)
        {
            StorageMessage = string.Format("{0} {1}", StorageMessage, message).Trim();
        }

        /// <summary>
        /// Reflection output includes the whole certificate via its ToString, so it can be long.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var field in GetType().GetFields())
            {
                sb.AppendFormat("{0}=[{1}] ", field.Name, field.GetValue(this));
            }
            return sb.ToString();
        }
    }
}
