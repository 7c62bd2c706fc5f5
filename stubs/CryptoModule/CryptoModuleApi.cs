// Stands in for the JSON face of the outside GOST signature library Allabex.CryptoModule.Lib
// (CryptoModuleApi): parameters and results travel as JSON strings. It checks signatures with the
// stand-in key of SignatureModule (ECDSA P-256 over SHA-256 of the UTF-8 data, base64) and keeps no
// log files of its own.
using System.Text;
using Newtonsoft.Json;

namespace Allabex.CryptoModule.Lib
{
    public sealed class CryptoModuleApi
    {
        /// <summary>
        /// Module variant; the stand-in has one way of checking for all.
        /// </summary>
        public enum Modification
        {
            None
        }

        /// <summary>
        /// Initialisation parameters, given to Init as JSON.
        /// </summary>
        public class InitParamsType
        {
            public string Proxy { get; set; }

            public bool LogLevelDebug { get; set; }

            public string LogFileDir { get; set; }
        }

        /// <summary>
        /// Result of Verify, returned as JSON: Error is set when the check could not be made,
        /// IsValid otherwise.
        /// </summary>
        public class VerifyStatusType
        {
            public string Error { get; set; }

            public bool? IsValid { get; set; }

            public string Subject { get; set; }
        }

        private readonly Modification m_modification;
        private readonly string m_proxy;
        private InitParamsType m_initParams;

        public CryptoModuleApi(Modification modification, string proxy)
        {
            m_modification = modification;
            m_proxy = proxy;
        }

        /// <summary>
        /// Takes the initialisation parameters (JSON of InitParamsType).
        /// </summary>
        public void Init(string initParams)
        {
            m_initParams = JsonConvert.DeserializeObject<InitParamsType>(initParams) ?? new InitParamsType();
        }

        /// <summary>
        /// Checks a base64 signature of the data; the answer is JSON of VerifyStatusType.
        /// </summary>
        public string Verify(string data, string signature, string checkParams)
        {
            if (m_initParams == null)
            {
                return JsonConvert.SerializeObject(new VerifyStatusType { Error = "Модуль не инициализирован." });
            }

            using var module = new SignatureModule(m_modification.ToString(), m_initParams.Proxy ?? m_proxy, m_initParams.LogLevelDebug, null);
            var result = module.Check(Encoding.UTF8.GetBytes(data ?? ""), signature);
            var status = new VerifyStatusType();
            if (result.TryGetValue("Message", out var message))
            {
                status.Error = message;
            }
            else
            {
                status.IsValid = bool.Parse(result["IsValid"]);
                status.Subject = result["Subject"];
            }
            return JsonConvert.SerializeObject(status);
        }
    }
}
