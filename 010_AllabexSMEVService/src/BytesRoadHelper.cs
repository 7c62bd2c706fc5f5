/*
 * Overwrites the raw text of a BytesRoad FtpResponse by reflection. It reads the response's
 * private _encoding and _rawData fields and encodes the new string with that encoding. It then
 * clears the internal ByteVector and adds the new bytes through that type's non-public Clear and
 * Add methods. A separate Regex extension rebuilds each match, putting the given value in place of
 * every capture of a named group.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using BytesRoad.Net.Ftp;

namespace Allabex.SMEV.Service
{
    /// <summary>
    /// Вспомогательные методы для FTP клиента BytesRoad.
    /// </summary>
    public static class BytesRoadHelper
    {
        /// <summary>
        /// Устанавливает строку ответа (raw) на указанную.
        /// </summary>
        /// <param name="ftpResponse">Ответ FTP.</param>
        /// <param name="responseString">Устанавливаемая строка ответа.</param>
        public static void SetResponse(this FtpResponse ftpResponse, string responseString)
        {
            var encoding = ftpResponse.GetEncoding();
            var newData = encoding.GetBytes(responseString);

            var rawData = ftpResponse.GetRawData();

            // Clear runs before Add so the new bytes replace the old response instead of being
            // appended after it.
            ByteVectorClear(rawData);
            ByteVectorAdd(rawData, newData);
        }

        private static object GetRawData(this FtpResponse ftpResponse)
        {
            var fieldInfo = typeof(FtpResponse).GetField(
                "_rawData",
                BindingFlags.NonPublic | BindingFlags.Instance);
            var value = fieldInfo.GetValue(ftpResponse);
            return value;
        }

        private static Encoding GetEncoding(this FtpResponse ftpResponse)
        {
            var fieldInfo = typeof(FtpResponse).GetField(
                "_encoding",
                BindingFlags.NonPublic | BindingFlags.Instance);
            var value = fieldInfo.GetValue(ftpResponse);
            return (Encoding)value;
        }

        private static void ByteVectorAdd(object byteVectorObject, byte[] data)
        {
            var methodInfo = GetByteVectorMethod("Add", new[] { typeof(byte[]) });
            methodInfo.Invoke(byteVectorObject, new object[] { data });
        }

        private static void ByteVectorClear(object byteVectorObject)
        {
            var methodInfo = GetByteVectorMethod("Clear");
            methodInfo.Invoke(byteVectorObject, null);
        }

        private static MethodInfo GetByteVectorMethod(string methodName, Type[] paramTypes = null)
        {
            var byteVectorType = GetByteVectorType();
            // A null array means a parameterless method is wanted; GetMethod needs a non-null
            // array, and an empty one selects the overload with no parameters.
            paramTypes = paramTypes ?? new Type[0];
            var builder = byteVectorType.GetMethod(
                methodName,
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static,
                null, paramTypes, null);
            return builder;
        }

        private static Type GetByteVectorType()
        {
            var assembly = Assembly.GetAssembly(typeof(FtpClient));
            // The second argument makes GetType throw if the type is absent, and the third makes
            // the name lookup case-insensitive.
            var type = assembly.GetType("BytesRoad.Net.Ftp.ByteVector", true, true);
            return type;
        }

        /// <summary>
        /// Выполняет замену значений групп регулярных выражений.
        /// </summary>
        /// <param name="regex">Регулярное выражение.</param>
        /// <param name="input">Строка для обработки.</param>
        /// <param name="groupName">Имя группы регулярного выражения.</param>
        /// <param name="value">Заменяемое значение.</param>
        public static string ReplaceGroup(this Regex regex, string input, string groupName, string value)
        {
            // Only the matched text is rebuilt; Regex.Replace keeps everything outside the matches
            // as it was.
            return regex.Replace(input, match =>
                                 {
                                     var group = match.Groups[groupName];
                                     var sb = new StringBuilder();
                                     var previousIndex = 0;
                                     foreach (Capture capture in group.Captures.Cast<Capture>())
                                     {
                                         // Offsets are relative to the match because pieces are
                                         // cut from match.Value. For example, take match "ab12cd"
                                         // at index 0 with a capture "12" at index 2 and length 2.
                                         // The piece length is 2, so "ab" is copied, then the
                                         // value, and previousIndex becomes 4, leaving "cd" for
                                         // the tail.
                                         var index = capture.Index + capture.Length - match.Index;
                                         var length = capture.Index - match.Index - previousIndex;
                                         sb.Append(match.Value.Substring(previousIndex, length));
                                         sb.Append(value);
                                         previousIndex = index;
                                     }
                                     // If the group captured nothing, the loop is skipped and this
                                     // returns the match unchanged.
                                     sb.Append(match.Value.Substring(previousIndex));
                                     return sb.ToString();
                                 });
        }
    }
}
