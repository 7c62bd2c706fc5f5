/*
 * The client raises this exception for failed HTTP calls. The WebException constructor builds a
 * readable message from the failure's status and a fixed English description of it. When a
 * response exists, the request URI, numeric status code, status description and body are added.
 * The message ends with WebException.ToString(). The other constructors are the standard forms,
 * and the protected one supports serialization.
 */
using System;
using System.Net;
using System.IO;
using System.Runtime.Serialization;

namespace Allabex.ShareService.Client
{
    [Serializable]
    public class HttpException : Exception
    {
        public HttpException()
        { }

        public HttpException(string message)
            : base(message)
        { }

        public HttpException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// GetMessage runs before the base constructor, so a null argument fails here with
        /// ArgumentNullException; the WebException is not stored as InnerException.
        /// </summary>
        public HttpException(WebException error)
            : base(GetMessage(error))
        { }

        protected HttpException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        private static string GetMessage(WebException error)
        {
            if (error == null)
                throw new ArgumentNullException("error");

            // E.g. ProtocolError gives "ProtocolError - The response received from the server was
            // complete but indicated a protocol-level error." followed by a newline.
            string message = String.Format("{0} - {1}.", error.Status,
                GetStatusText(error.Status)) + Environment.NewLine;

            // The direct cast expects an HTTP response, which is what HttpWebRequest failures
            // carry.
            var response = (HttpWebResponse)error.Response;
            if (response != null)
            {
                string errorMessage;
                // Reads the whole error body; disposing the reader also closes the response
                // stream.
                using (var sr = new StreamReader(response.GetResponseStream()))
                {
                    errorMessage = sr.ReadToEnd();
                }

                message += String.Format("Request: \"{0}\".", response.ResponseUri) + Environment.NewLine;
                // E.g. "(404) Not Found." with the numeric code first.
                message += String.Format("({0}) {1}.", (int)response.StatusCode, response.StatusDescription) + Environment.NewLine;
                // An empty body adds no line, so the block goes straight on to the exception text.
                if (!string.IsNullOrEmpty(errorMessage))
                    message += errorMessage + Environment.NewLine;
                message += error.ToString();
            }
            else
            {
                message += error.ToString();
            }

            return message;
        }

        /// <summary>
        /// Maps each WebExceptionStatus to fixed descriptive text; a value not listed falls through
        /// to the default.
        /// </summary>
        private static string GetStatusText(WebExceptionStatus status)
        {
            switch (status)
            {
                case WebExceptionStatus.CacheEntryNotFound:
                    return "The specified cache entry was not found";
                case WebExceptionStatus.ConnectFailure:
                    return "The remote service point could not be contacted at the transport level";
                case WebExceptionStatus.ConnectionClosed:
                    return "The connection was prematurely closed";
                case WebExceptionStatus.KeepAliveFailure:
                    return "The connection for a request that specifies the Keep-alive header was closed unexpectedly";
                case WebExceptionStatus.MessageLengthLimitExceeded:
                    return "A message was received that exceeded the specified limit when sending a request or receiving a response from the server";
                case WebExceptionStatus.NameResolutionFailure:
                    return "The name resolver service could not resolve the host name";
                case WebExceptionStatus.Pending:
                    return "An internal asynchronous request is pending";
                case WebExceptionStatus.PipelineFailure:
                    return "The request was a piplined request and the connection was closed before the response was received";
                case WebExceptionStatus.ProtocolError:
                    return "The response received from the server was complete but indicated a protocol-level error";
                case WebExceptionStatus.ProxyNameResolutionFailure:
                    return "The name resolver service could not resolve the proxy host name";
                case WebExceptionStatus.ReceiveFailure:
                    return "A complete response was not received from the remote server";
                case WebExceptionStatus.RequestCanceled:
                    return "The request was canceled, Abort method was called, or an unclassifiable error occurred";
                case WebExceptionStatus.RequestProhibitedByCachePolicy:
                    return "The request was not permitted by the cache policy";
                case WebExceptionStatus.RequestProhibitedByProxy:
                    return "This request was not permitted by the proxy";
                case WebExceptionStatus.SecureChannelFailure:
                    return "An error occurred while establishing a connection using SSL";
                case WebExceptionStatus.SendFailure:
                    return "A complete request could not be sent to the remote server";
                case WebExceptionStatus.ServerProtocolViolation:
                    return "The server response was not a valid HTTP response";
                case WebExceptionStatus.Success:
                    return "No error was encountered";
                case WebExceptionStatus.Timeout:
                    return "No response was received during the time-out period for a request";
                case WebExceptionStatus.TrustFailure:
                    return "A server certificate could not be validated";
                case WebExceptionStatus.UnknownError:
                    return "An exception of unknown type has occurred";
                // Uses the same text as UnknownError, so unlisted statuses cannot be told apart
                // from it in the message.
                default:
                    return "An exception of unknown type has occurred";
            }
        }
    }
}
