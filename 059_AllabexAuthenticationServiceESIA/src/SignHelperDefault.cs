/*
 * Checks a signature over a data string with the CryptoModuleApi library. Each call creates and
 * initialises a new API instance, with debug logging to a logs folder under the application base
 * directory. It then calls Verify and parses the JSON status it returns. The result is true only
 * when that status has no error and IsValid is true; any reported error or exception gives false.
 */
using System;
using System.IO;
using Allabex.CryptoModule.Lib;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.AuthenticationService.ESIA.Helpers;

public class SignHelperDefault(ILogger<SignHelperDefault> logger) : ISignHelper
{
    public bool CheckSign(string signature, string checkParams = "", string data = "login")
    {
        try
        {
            logger.LogDebug("Signature = {Signature}; Data = {Data}", signature, data);
            //------------- Инициализация -------------------
            var charp = new CryptoModuleApi(CryptoModuleApi.Modification.None, "");

            // Init takes its settings as a JSON string, so the parameter object is serialised
            // first.
            var iip = new CryptoModuleApi.InitParamsType {Proxy = "", LogLevelDebug = true, LogFileDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs")};
            var initParams = JsonConvert.SerializeObject(iip);
            charp.Init(initParams);
            //------------- Проверка подписи ----------------
            var jsonVerify = charp.Verify(data, signature, checkParams);
            logger.LogDebug("VerifyResult = {VerifyResult};", jsonVerify);
            var vsr = JsonConvert.DeserializeObject<CryptoModuleApi.VerifyStatusType>(jsonVerify);

            // If deserialising yields null, reading Error throws, and the catch leads to false.
            if (string.IsNullOrEmpty(vsr.Error))
            {
                var validityCheck = vsr.IsValid;
                var validHasValue = validityCheck.GetValueOrDefault();
                logger.LogDebug("ValueOrDefault = {ValueOrDefault}; IsValidHasValue = {IsValidHasValue}", validHasValue, validityCheck.HasValue);
                // A null IsValid counts as invalid, because GetValueOrDefault gives false for it.
                return validHasValue && validityCheck.HasValue;
            }

            logger.LogDebug("{Error}", vsr.Error);
        }
        catch (Exception e)
        {
            logger.LogError(e, "Ошибка при проверке подписи");
        }

        // Reached after an error reported by Verify or after any caught exception.
        return false;
    }
}
