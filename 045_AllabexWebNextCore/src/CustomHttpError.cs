/*
 * Plain data holder for an HTTP error: its texts, the request and an attached ErrorInfo.
 */
namespace Allabex.WebNext.Core
{
    public class CustomHttpError
    {
        public string HttpError;
        public string Title;
        public string Recommendations;
        public string Text;
        public string Request;
        public ErrorInfo Error;
    }
}
