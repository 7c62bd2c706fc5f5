/*
 * Asks the password model, using the access token, whether the user's password must change, and
 * packs the returned length, strength flag and message into a ChangePswInfo.
 */
using Allabex.Core.DomainModels;
using Allabex.Webservice.Client;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core
{
    public static class PasswordManager
    {
        public static async Task<ChangePswInfo> CheckNeedChangeAsync(UserPasswordModel userPasswordModel, string accessTokenString, CancellationToken cancellationToken)
        {
            var (pswLength, pswCheckStrength, pswMessage) = await userPasswordModel.CheckNeedToPasswordChangeAsync(accessTokenString,  cancellationToken);
            return new ChangePswInfo(pswLength, pswCheckStrength, pswMessage);
        }
    }
}
