/*
 * Holds web signing service settings as public fields. It is marked for both .NET serialization
 * and the project's JSON serialization, so it can be stored or transferred as a whole.
 */
using Allabex.Core.Serialization.Json;
using System;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Data;

using Allabex.Security.Signing;
using Allabex.Services.Common.Proxy;
using Microsoft.Win32;
using UploadService = Allabex.WCF.UploadService.Client.UploadService;

namespace Allabex.WebNext.Crypto.WebSigner
{
    /// <summary>
    /// Настройки веб-сервиса подписи.
    /// </summary>
    [Serializable]
    [JsonSerializable]
    public class SignerSettings
    {
        public string ObjCode;
        public string SqlTable;
        public string Links;
        /// <summary>
        /// On a new instance, integer fields start at zero and reference fields at null until they
        /// are set.
        /// </summary>
        public int ParamToOcx;
        public string FilterOid;
        public int SecretKeyValidity;
        public int NumDaysWarnBeforeCertEnd;
        public string NastrKeyId  ;
        public string IssuerFilter;
        public string[] ModuleVersion;
        public string TspUrl;
        public string SessionId;
        public string HashAlgOid;

        /// <summary>
        /// Kept as two separate dictionaries, so they can be filled independently.
        /// </summary>
        public SerializableStringDictionary ObjParamsForGetData;
        public SerializableStringDictionary ObjParamsForSave;
    }
}
