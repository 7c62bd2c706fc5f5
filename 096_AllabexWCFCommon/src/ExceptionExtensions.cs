using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.Text;

namespace Allabex.WCF.Common
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and of its inner exceptions, one a line.
        /// </summary>
        public static string GetExceptionMessage(this Exception exception)
        {
            var sb = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
                sb.AppendLine(e.Message);
            return sb.ToString();
        }

        /// <summary>
        /// The stack traces of the exception and of its inner exceptions, innermost first.
        /// </summary>
        public static string GetExceptionStackTrace(this Exception exception)
        {
            var sb = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (!string.IsNullOrEmpty(e.StackTrace))
                    sb.Insert(0, e.StackTrace + Environment.NewLine);
            }
            return sb.ToString();
        }

        /// <summary>
        /// True when the exception, or one of its inner exceptions, says that the other side
        /// could not be reached.
        /// </summary>
        public static bool IsConnectionException(this Exception exception)
        {
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (e is ConnectionException || e is EndpointNotFoundException || e is ServerTooBusyException ||
                    e is SocketException || e is TimeoutException)
                    return true;
                var webException = e as WebException;
                if (webException != null && (webException.Status == WebExceptionStatus.ConnectFailure ||
                                             webException.Status == WebExceptionStatus.NameResolutionFailure ||
                                             webException.Status == WebExceptionStatus.Timeout))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the exception to a file (BinaryFormatter), for another process to read back.
        /// </summary>
        public static void SaveExceptionTo(this Exception exception, string fileName)
        {
            using (FileStream stream = File.Create(fileName))
                new BinaryFormatter().Serialize(stream, exception);
        }

        /// <summary>
        /// Reads an exception written by <see cref="SaveExceptionTo"/>.
        /// </summary>
        public static Exception LoadExceptionFrom(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
                return (Exception)new BinaryFormatter().Deserialize(stream);
        }
    }
}
