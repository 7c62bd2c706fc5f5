// Stands in for BytesRoad.Net.Ftp.FtpResponse: one reply line of the FTP server. The raw text is kept in
// the private fields _rawData (a ByteVector) and _encoding, as the library keeps it; callers may rewrite
// it (the SMEV service's PASV fix does so by reflection) before the client reads it back.
using System.Text;

namespace BytesRoad.Net.Ftp
{
    public class FtpResponse
    {
        private readonly ByteVector _rawData = new ByteVector();
        private readonly Encoding _encoding;

        internal FtpResponse(string rawString, Encoding encoding)
        {
            _encoding = encoding;
            _rawData.Add(encoding.GetBytes(rawString));
        }

        /// <summary>
        /// The reply line as the server sent it (or as a handler rewrote it), e.g. "226 Transfer complete.".
        /// </summary>
        public string RawString => _encoding.GetString(_rawData.Data);

        /// <summary>
        /// The three-digit reply code at the start of the line; 0 when the line has none.
        /// </summary>
        public int Code
        {
            get
            {
                var raw = RawString;
                return raw.Length >= 3 && int.TryParse(raw.Substring(0, 3), out var code) ? code : 0;
            }
        }
    }
}
