/*
 * Turns a QueryStringParameters set into an encoded "name=value&..." string and appends it to a
 * URL. The joining character depends on what the URL already ends with or contains.
 */
using System;
using System.Linq;
using System.Net;

namespace Allabex.SetupSrv.ApiClient.HttpApiClient
{
    class QueryString
    {
        public QueryStringParameters Parameters { get; }

        public QueryString() : this(new QueryStringParameters()) { }

        [System.Diagnostics.DebuggerStepThrough]
        public QueryString(QueryStringParameters parameters)
        {
            Parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
        }

        /// <summary>
        /// Examples: "a" becomes "a?x=1", "a?" becomes "a?x=1", "a?b=2" becomes "a?b=2&amp;x=1" and
        /// "a?b=2&amp;" becomes "a?b=2&amp;x=1". With no parameters, "a" becomes "a?".
        /// </summary>
        public string AppendToUrl(string url)
        {
            var queryString = ToString();
            if (url.EndsWith("?"))
                return $"{url}{queryString}";
            if (url.Contains("?"))
            {
                if (!url.EndsWith("&"))
                    return $"{url}&{queryString}";
                return $"{url}{queryString}";
            }

            return $"{url}?{queryString}";
        }

        public override string ToString()
        {
            // Names with several values repeat, as in "id=1&id=2". Only values are URL-encoded, so
            // a space becomes "+", while names are used as given.
            var parameters = Parameters
                .SelectMany(qs => qs.Values.Select(v => new { qs.Name, Value = v }))
                .Select(p => $"{p.Name}={WebUtility.UrlEncode(p.Value)}");

            return string.Join("&", parameters);
        }
    }
}
