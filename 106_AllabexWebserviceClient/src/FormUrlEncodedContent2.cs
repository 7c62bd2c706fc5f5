using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Allabex.Webservice.Client
{
    /// <summary>
    /// Form data (application/x-www-form-urlencoded) of name/value pairs, for values of any length.
    /// </summary>
    public class FormUrlEncodedContent2 : ByteArrayContent
    {
        public FormUrlEncodedContent2(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
            : base(Encode(nameValueCollection))
        {
            Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
        }

        private static byte[] Encode(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
        {
            var text = string.Join("&", nameValueCollection.Select(pair => WebUtility.UrlEncode(pair.Key) + "=" + WebUtility.UrlEncode(pair.Value ?? string.Empty)));
            return Encoding.UTF8.GetBytes(text);
        }
    }
}
