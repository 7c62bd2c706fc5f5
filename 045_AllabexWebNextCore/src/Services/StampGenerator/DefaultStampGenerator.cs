/*
 * Ignores all stamp inputs, including image, signer, certificate and date details, and returns one
 * fixed Base64 string for any call.
 */
namespace Allabex.WebNext.Core.Services.StampGenerator
{
    public class DefaultStampGenerator : IStampGenerator
    {
        public string RenderEDSStamp(string image, string extenstion, bool showDateInStamp, string fio, string cert, string period, string date, bool isMsg = false, string jobTitle = null)
        {
            return "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z/C/HgAGgwJ/lK3Q6wAAAABJRU5ErkJggg==";
        }
    }
}
