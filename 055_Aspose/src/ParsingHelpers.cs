/*
 * Holds two text helpers: one reads a whole stream as UTF-8 text, and the other takes the number
 * from a unit-suffixed length string, falling back to a default.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal static class ParsingHelpers {
    // Methods
    internal static String ReadStreamAsText(Stream stream) {
        Byte[] bytes = new Byte[stream.Length];
        // The stream is rewound first, so it must support Length and seeking, and bytes already
        // consumed are read again.
        stream.Position = 0L;
        Int32 total = 0;
        // Read may return fewer bytes than requested, so the loop runs until the buffer is full or
        // Read returns zero.
        while (total < bytes.Length) {
            Int32 read = stream.Read(bytes, total, bytes.Length - total);
            if (read <= 0)
                break;
            total += read;
        }
        return Encoding.UTF8.GetString(bytes, 0, total);
    }

    internal static Double ParseLength(String text, Double defaultValue) {
        Regex regex = new Regex("^(-?[0-9]*\\.?[0-9]*)(em|ex|px|in|cm|mm|pt|pc|%)?$");
        Match match = regex.Match(text.Trim());
        Double result;
        if (match.Success && match.Groups.Count >= 2) {
            // The unit in group 2 is ignored, so "12.5pt" and "12.5%" both yield whatever
            // smethod_13 returns for "12.5".
            Double number = NumberParser.smethod_13(match.Groups[1].Value);
            if (Double.IsNaN(number))
                result = defaultValue;
            else
                result = number;
        }
        else
            result = defaultValue;
        return result;
    }
}
