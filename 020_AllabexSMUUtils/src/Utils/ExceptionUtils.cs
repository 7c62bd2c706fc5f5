/*
 * Turns an exception into a message for the user, logs it and shows it. IsInformativeException2
 * walks the InnerException chain and stops at the first level that is a SoftException or
 * AuthorizationException, or whose message begins with the description of an ExceptionType value.
 * IsInformativeException cuts such a match to its first line, or else builds a fallback text from
 * the whole chain. Show then picks the display: a warning box for informative messages and for
 * web, socket and IO failures, and ErrorHelper.ShowAndLogError for everything else.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using Allabex.Core.Data.Client;
using Allabex.Core.Exceptions;
using Allabex.Core.Utils;

namespace Allabex.SMU.Utils.Utils
{
	public static class ExceptionUtils
	{
		/// <summary>
		/// Enum values are tried in declaration order, and the first non-empty description that
		/// prefixes the message wins; the prefix and any whitespace after it are cut off. For
		/// IDbExceptionMessage levels, the top message is tested instead of Message.
		/// </summary>
		private static bool IsInformativeException2(this Exception exception, out ExceptionType type, out string message)
		{
			for (var innerException = exception; innerException != null; innerException = innerException.InnerException)
			{
				if (innerException is SoftException || innerException is AuthorizationException)
				{
					type = ExceptionType.Soft;
					message = innerException.Message;
					return true;
				}
				string innerMessage;
				var dbExceptionMessageService =  innerException as IDbExceptionMessage;
				innerMessage = dbExceptionMessageService != null ? dbExceptionMessageService.GetTopMessage() : innerException.Message;
				foreach (var exceptionType in Enum.GetValues(typeof(ExceptionType)).Cast<ExceptionType>())
				{
					var exceptionPrefix = exceptionType.GetEnumDescription();
					if (!string.IsNullOrEmpty(exceptionPrefix) && innerMessage.StartsWith(exceptionPrefix))
					{
						type = exceptionType;
						message = innerMessage.Remove(0, exceptionPrefix.Length).TrimStart();
						return true;
					}
				}
			}
			message = null;
			type = ExceptionType.Error;
			return false;
		}

		public static bool IsInformativeException(this Exception exception, ref string message)
		{
			if (exception.IsInformativeException2(out _, out var soft))
			{
				message = soft;
				var endOfLineIndex = message.IndexOf("\n", StringComparison.Ordinal);
				if (endOfLineIndex == -1)
					endOfLineIndex = message.IndexOf("\r\n", StringComparison.Ordinal);
				// Keeps only the first line: the search for "\n" also finds Windows line ends, and
				// Trim drops the leftover "\r", so "Text\r\nDetails" gives "Text".
				if (endOfLineIndex != -1)
					message = message.Substring(0, endOfLineIndex).Trim();
				return true;
			}
			// A message the caller passed in is kept; only an empty one is replaced by the chain's
			// messages, one per line.
			if (string.IsNullOrEmpty(message))
			{
				var sb = new StringBuilder();
				for (var innerException = exception; innerException != null; innerException = innerException.InnerException)
				{
					sb.Append(Environment.NewLine);
					sb.Append(innerException.Message);
				}
				message = sb.ToString().Trim();
			}
			return false;
		}

		public static bool Show(this Exception exception)
		{
			return Show(exception, null);
		}

		public static bool Show(this Exception exception, string message)
		{
			if (exception == null)
				return false;

			message = EndWithDot(message);
			if (exception.IsInformativeException(ref message))
			{
				ErrorHelper.LogError(message, exception);
				ChooseBox.Show(message, null, ChooseBoxButtons.Ok, ChooseIcons.Warning);
			}
			else if (exception is WebException || exception is SocketException || exception is IOException)
			{
				ErrorHelper.LogError(message, exception);
				// An empty caller message already holds the chain text here; a caller message of
				// "Failed" with "Timeout" becomes "Failed. Timeout.".
				message = EndWithDot(message + " " + exception.Message);
				ChooseBox.Show(message, null, ChooseBoxButtons.Ok, ChooseIcons.Warning);
			}
			else
				ErrorHelper.ShowAndLogError(null, message, exception);
			return true;
		}

		static private string EndWithDot(string str)
		{
			if (string.IsNullOrWhiteSpace(str) || str.EndsWith("."))
				return str;
			return str + ".";
		}
	}
}
