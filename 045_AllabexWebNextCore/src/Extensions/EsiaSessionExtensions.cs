using Allabex.WebNext.Core.Dto;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Extensions;

/// <summary>
/// The account ESIA signed in, kept in the web session of the browser until the sign-in goes on.
/// </summary>
public static class EsiaSessionExtensions
{
    private const string ESIA_ACCOUNT = "EsiaAccountDescription";

    public static void SetEsiaAccountDescription(this ISession session, AccountDescription description) =>
        session.SetString(ESIA_ACCOUNT, JsonConvert.SerializeObject(description));
}
