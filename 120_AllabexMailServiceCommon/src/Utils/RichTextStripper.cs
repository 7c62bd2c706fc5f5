using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Allabex.MailService.Common.Utils
{
    /// <summary>
    /// Turns RTF text into plain text.
    /// </summary>
    public static class RichTextStripper
    {
#if !NETFRAMEWORK
        static RichTextStripper()
        {
            // .NET has only the Unicode encodings built in; the Windows code pages of RTF come
            // from this provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
#endif

        private static readonly Regex RtfToken = new Regex(@"\\([a-z]{1,32})(-?\d{1,10})?[ ]?|\\'([0-9a-f]{2})|\\([^a-z])|([{}])|[\r\n]+|(.)",
            RegexOptions.Singleline | RegexOptions.IgnoreCase);

        /// <summary>
        /// Groups whose text is not part of the document (fonts, colours, styles, pictures ...).
        /// </summary>
        private static readonly HashSet<string> Destinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "headerl", "headerr",
            "footerl", "footerr", "generator", "listtable", "listoverridetable", "rsidtbl", "xmlnstbl",
            "themedata", "colorschememapping", "datastore", "latentstyles", "object", "field", "fldinst"
        };

        private static readonly Dictionary<string, string> SpecialCharacters = new Dictionary<string, string>
        {
            { "par", "\n" }, { "sect", "\n\n" }, { "page", "\n\n" }, { "line", "\n" }, { "tab", "\t" },
            { "emdash", "\u2014" }, { "endash", "\u2013" }, { "emspace", "\u2003" }, { "enspace", "\u2002" },
            { "bullet", "\u2022" }, { "lquote", "\u2018" }, { "rquote", "\u2019" }, { "ldblquote", "\u201C" }, { "rdblquote", "\u201D" }
        };

        /// <summary>
        /// The text of the RTF document, without its control words and hidden groups; \'hh
        /// characters are read in the code page the document names (\ansicpg), Windows-1251 by
        /// default.
        /// </summary>
        public static string StripRichTextFormat(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
                return rtf;

            var stack = new Stack<(int skip, bool ignorable)>();
            var ignorable = false;
            var unicodeSkip = 1;
            var skip = 0;
            var codePage = 1251;
            var output = new StringBuilder();
            var pendingBytes = new List<byte>();

            foreach (Match match in RtfToken.Matches(rtf))
            {
                var word = match.Groups[1].Value;
                var arg = match.Groups[2].Value;
                var hex = match.Groups[3].Value;
                var character = match.Groups[4].Value;
                var brace = match.Groups[5].Value;
                var text = match.Groups[6].Value;

                if (hex.Length == 0 && pendingBytes.Count > 0)
                    Flush(output, pendingBytes, codePage);

                if (brace.Length > 0)
                {
                    skip = 0;
                    if (brace == "{")
                    {
                        stack.Push((unicodeSkip, ignorable));
                    }
                    else if (stack.Count > 0)
                    {
                        var state = stack.Pop();
                        unicodeSkip = state.skip;
                        ignorable = state.ignorable;
                    }
                }
                else if (character.Length > 0)
                {
                    skip = 0;
                    if (character == "~")
                    {
                        if (!ignorable) output.Append('\u00A0');
                    }
                    else if ("{}\\".Contains(character))
                    {
                        if (!ignorable) output.Append(character);
                    }
                    else if (character == "*")
                    {
                        ignorable = true;
                    }
                }
                else if (word.Length > 0)
                {
                    skip = 0;
                    if (Destinations.Contains(word))
                    {
                        ignorable = true;
                    }
                    else if (ignorable)
                    {
                    }
                    else if (word == "ansicpg" && arg.Length > 0)
                    {
                        codePage = int.Parse(arg, CultureInfo.InvariantCulture);
                    }
                    else if (SpecialCharacters.TryGetValue(word, out var special))
                    {
                        output.Append(special);
                    }
                    else if (word == "uc")
                    {
                        unicodeSkip = int.Parse(arg, CultureInfo.InvariantCulture);
                    }
                    else if (word == "u")
                    {
                        var code = int.Parse(arg, CultureInfo.InvariantCulture);
                        if (code < 0) code += 0x10000;
                        output.Append((char)code);
                        skip = unicodeSkip;
                    }
                }
                else if (hex.Length > 0)
                {
                    if (skip > 0) skip--;
                    else if (!ignorable) pendingBytes.Add(byte.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                }
                else if (text.Length > 0)
                {
                    if (skip > 0) skip--;
                    else if (!ignorable) output.Append(text);
                }
            }

            if (pendingBytes.Count > 0)
                Flush(output, pendingBytes, codePage);

            return output.ToString().Trim();
        }

        private static void Flush(StringBuilder output, List<byte> bytes, int codePage)
        {
            Encoding encoding;
            try
            {
                encoding = Encoding.GetEncoding(codePage);
            }
            catch
            {
                encoding = Encoding.UTF8;
            }
            output.Append(encoding.GetString(bytes.ToArray()));
            bytes.Clear();
        }
    }
}
