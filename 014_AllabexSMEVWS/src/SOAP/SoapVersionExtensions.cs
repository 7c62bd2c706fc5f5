using System;

namespace Allabex.SMEV.WS.SOAP
{
    /// <summary>
    /// Chooses by SOAP version, as SoapHelper.BySoapVersion does, called on the version itself.
    /// </summary>
    public static class SoapVersionExtensions
    {
        public static T BySoapVersion<T>(this SoapVersion soapVersion, Func<T> func_v_1_1, Func<T> func_v_1_2) =>
            SoapHelper.BySoapVersion(soapVersion, func_v_1_1, func_v_1_2);

        public static void BySoapVersion(this SoapVersion soapVersion, Action action_v_1_1, Action action_v_1_2) =>
            SoapHelper.BySoapVersion(soapVersion, action_v_1_1, action_v_1_2);
    }
}
