using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Allabex.WebNext.GZ.Models.Utils
{
    public class AsciiManipulation
    {
        [Localizable(false)]
        public static readonly string AsciiPattern = "[" +
                                                     "\xffff" + // Undefined
                                                     "\xfffe" + // Undefined
                                                     "\xfffd" + // Unknown
                                                     "\xfffc" + // Object replacement
                                                     "\xfeff" + // Zero width no-break space, Byte order mark (BOM)
                                                     "\xfff9" + // Interlinear annotation anchor
                                                     "\xfff8" + // Undefined
                                                     "\xf8ff" + // Apple logo
                                                     "\xf802" +
                                                     "\xf801" + // White apple (???)
                                                     "\xf800" + // Apple logo
                                                     "\xdfff" + // Trail surrogate boundary low
                                                     "\xda00" + // High Private Use Surrogates low
                                                     "\xd97f" + // High Private Use Surrogates high
                                                     "\xd800" + // Lead surrogate boundary low
                                                     "\xd7ff" + // Lead surrogate boundary high
                                                     "\xa000-\xd7fc" + // Yi Syllables
                                                     "\xa100" + // Yi Syllables low
                                                     "\xa000" + // Yi Radicals low
                                                     "\x4e00-\x9feb" + // CJK
                                                     "\x3400-\x4db5" + // CJK... Only Windows XP and Vista
                                                     "\x2f00-\x2fd5" + // Kangxi Radicals
                                                     "\x2f00" + // Kangxi Radicals low
                                                     "\x2e9a" + // Undefined
                                                     "\x2e80-\x2ef3" + // CJK Radicals Supplement
                                                     "\x2e80" + // CJK Radicals Supplement low
                                                     "\x2dff" + // Cyrillic Extended-A high
                                                     "\x2de0" + // Cyrillic Extended-A low
                                                     "\x2800" + // Braille low
                                                     "\x27ff" + // Undefined
                                                     "\x2700-\x27be" + // Dingbats
                                                     "\x2893" +
                                                     "\x2790" + // Undefined
                                                     "\x2780-\x278b" + // Dingbats
                                                     "\x2703" + // Check mark
                                                     "\x2700" + // Undefined low
                                                     "\x26df-\x26ff" + // Miscellaneous Symbols
                                                     "\x26e4" + // Pentagram
                                                     "\x26de" + // Undefined
                                                     "\x26d3" + // Heavy circled saltire
                                                     "\x26d2" + // Undefined
                                                     "\x26cb-\x26cf" + // Miscellaneous Symbols... Only Windows Vista
                                                     "\x26cc" + // Undefined
                                                     "\x26ca" + // Undefined
                                                     "\x26c5" + // Partly cloudy
                                                     "\x26c4" + // Snowman
                                                     "\x26c3" + // (Black snowman)
                                                     "\x26c0" + // White draughts man low
                                                     "\x2605" + // Black star
                                                     "\x26bf" + // Chequered flag
                                                     "\x26bd" + // Soccer ball
                                                     "\x26bb" + // Baseball
                                                     "\x26b9" + // Sunrise over mountains
                                                     "\x26b8" + // Undefined
                                                     "\x26a3" + // Black chess knight
                                                     "\x26a2" + // Undefined
                                                     "\x26a1" + // High voltage
                                                     "\x26a0" + // Warning Sign
                                                     "\x269f" + // Undefined
                                                     "\x2697" + // Atom
                                                     "\x2691" + // Black flag
                                                     "\x268b" + // Undefined
                                                     "\x2683" + // White die
                                                     "\x267f" + // Wheelchair symbol
                                                     "\x267e" + // Undefined
                                                     "\x2699" + // Gear
                                                     "\x2668" + // Hot springs
                                                     "\x2666" + // Black diamond suit
                                                     "\x2660" + // Black spade suit
                                                     "\x265f" + // Black chess pawn
                                                     "\x265e" + // White chess knight
                                                     "\x264a" +
                                                     "\x2649" + // Pisces
                                                     "\x2648" + // Aries
                                                     "\x263b" + // Black smiling face
                                                     "\x263f-\x2644" + // Astrological Symbols... Undefined
                                                     "\x263f" + // Mercury
                                                     "\x262a" + // Star and crescent
                                                     "\x2623" + // Biohazard
                                                     "\x2622" + // Radioactive sign
                                                     "\x26aa" + // Undefined
                                                     "\x261d" + // Index finger pointing up
                                                     "\x261c" + // Undefined
                                                     "\x2639" + // White frowning face
                                                     "\x260f" + // Telephone
                                                     "\x2601" + // Cloud
                                                     "\x2600" + // Black sun with rays
                                                     "\x2592" + // Undefined
                                                     "\x25aa-\x25ac" + // Black small square..Black rectangle
                                                     "\x25a1" + // White square
                                                     "\x25a0" + // Black square
                                                     "\x25cf" + // Black circle
                                                     "\x2500-\x25ef" + // Box Drawing... Box Drawing
                                                     "\x25ef" + // Large Circle
                                                     "\x2b50" + // Star With Five Points - - - - - - - - - - Windows 7 Only
                                                     "\x273c-\x274b" + // Heavy Asterisk... Undefined between
                                                     "\x273c" + // Heavy Asterisk
                                                     "\x0e01-\x0e7f" + // Thai... Undefined
                                                     "\u037f" + // U+220x – U+237x Apple Symbol (Mac OS X and iOS only)
                                                     "\u03e2" + // Micro... Undefined
                                                     "\u03a3-\u03de" + // Greek and Coptic.. Undefined
                                                     "\u01c4" + // Latin Extended A, B... Undefined
                                                     "\u0100" + // Latin Extended A, B	http://unicode.org/charts/PDF/U0100.pdf ... Undefined
                                                     "\x00b5" + // Micro sign
                                                     "\x00a9" + // Copyright sign
                                                     "]";

        public static string ReplaceAsciiSymbols(string valueToReplace)
        {
            return Regex.Replace(valueToReplace, AsciiPattern, "", RegexOptions.Compiled);
        }
    }
}
