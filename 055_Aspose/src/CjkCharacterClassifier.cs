/*
 * Static predicates sort single UTF-16 characters for text layout. ClassifyCharacter labels a
 * character Word, Separator or Other using two base-class checks, and the other methods test the
 * character against fixed lists or code-point ranges. IsClosingPunctuation joins the
 * sentence-punctuation and closing-bracket lists. No state is shared, so the methods can be called
 * in any order.
 */
using System;
using System.Web;

internal sealed class CjkCharacterClassifier : CharacterClassifierBase
{
    // Methods
    public CjkCharacterClassifier()
    {
    }

    /// <summary>
    /// smethod_19 is checked first, so a character passing both checks is Word, never Separator; a
    /// character passing neither is Other.
    /// </summary>
    internal static CharacterClass ClassifyCharacter(char character)
    {
        if (CharacterClassifierBase.smethod_19(character))
        {
            return CharacterClass.Word;
        }
        if (CharacterClassifierBase.smethod_6(character))
        {
            return CharacterClass.Separator;
        }
        return CharacterClass.Other;
    }

    internal static bool IsOpeningBracket(char character)
    {
        // Any change to this list alters where a line may break.
        return ContainsCharacter("〈《「『【〔（［｛‘“", character);
    }

    internal static bool IsClosingPunctuation(char character)
    {
        // For example, '。' matches the sentence list and '」' the closing-bracket list, so both
        // return true, while the opening '「' returns false.
        return (IsSentencePunctuation(character) || IsClosingBracket(character));
    }

    internal static bool IsWideCharacter(char character)
    {
        // Exact code points are tested first, then inclusive ranges; a match on either makes the
        // character wide.
        switch (character)
        {
            case '\x02c7':
            case '\x02d9':
            case '\x2010':
            case '\x2225':
            case '\x274d':
            case '\x2756':
            case '\x2c2f':
            case '\x2c5f':
            case '\x2d26':
            case '\x2da7':
            case '\x2daf':
            case '\x2db7':
            case '\x2dbf':
            case '\x2dc7':
            case '\x2dcf':
            case '\x2dd7':
                return true;
        }
        // For example, '\x3001' and '\x3243' count as wide, but '\x3244' falls in the gap before
        // '\x3250' and does not. Surrogate halves ('\xd800' to '\xdfff') match no range, so a
        // character outside the Basic Multilingual Plane is never wide here.
        return IsInRange(character, '\x02c9', '\x02cb')
            || IsInRange(character, '\x1100', '\x11f0')
            || IsInRange(character, '\x2015', '\x2029')
            || IsInRange(character, '\x2030', '\x2046')
            || IsInRange(character, '\x2100', '\x2138')
            || IsInRange(character, '\x2190', '\x2193')
            || IsInRange(character, '\x2460', '\x24fe')
            || IsInRange(character, '\x25a0', '\x2613')
            || IsInRange(character, '\x261a', '\x2639')
            || IsInRange(character, '\x263b', '\x266f')
            || IsInRange(character, '\x2700', '\x2704')
            || IsInRange(character, '\x2706', '\x2709')
            || IsInRange(character, '\x270c', '\x2727')
            || IsInRange(character, '\x2729', '\x274b')
            || IsInRange(character, '\x274f', '\x2752')
            || IsInRange(character, '\x2758', '\x275e')
            || IsInRange(character, '\x2761', '\x2767')
            || IsInRange(character, '\x2776', '\x2794')
            || IsInRange(character, '\x2798', '\x27af')
            || IsInRange(character, '\x27b1', '\x27be')
            || IsInRange(character, '\x27c0', '\x27ff')
            || IsInRange(character, '\x2b4d', '\x2b4f')
            || IsInRange(character, '\x2b5a', '\x2bff')
            || IsInRange(character, '\x2c80', '\x2cff')
            || IsInRange(character, '\x2d28', '\x2d2c')
            || IsInRange(character, '\x2d2e', '\x2d2f')
            || IsInRange(character, '\x2d97', '\x2d9f')
            || IsInRange(character, '\x2ddf', '\x2e16')
            || IsInRange(character, '\x2e18', '\x2fff')
            || IsInRange(character, '\x3001', '\x3243')
            || IsInRange(character, '\x3250', '\x33fe')
            || IsInRange(character, '\x3400', '\x4db5')
            || IsInRange(character, '\x4e00', '\x9fbb')
            || IsInRange(character, '\xa48d', '\xa48f')
            || IsInRange(character, '\xac00', '\xd7a3')
            || IsInRange(character, '\xf900', '\xfad9')
            || IsInRange(character, '\xfe10', '\xfe19')
            || IsInRange(character, '\xfe30', '\xfe4f')
            || IsInRange(character, '\xff01', '\xff60')
            || IsInRange(character, '\xffe0', '\xfffd');
    }

    internal static bool IsBidiControl(char character)
    {
        // Seven characters match: '\x200e', '\x200f', and the five from '\x202a' to '\x202e'
        // inclusive.
        return ((character == '\x200e') || (character == '\x200f') || ((character >= '\x202a') && (character <= '\x202e')));
    }

    private static bool IsClosingBracket(char character)
    {
        // Each entry sits at the same position as its opening partner in IsOpeningBracket, so both
        // lists keep eleven entries in matching order.
        return ContainsCharacter("〉》」』】〕）］｝’”", character);
    }

    private static bool IsSentencePunctuation(char character)
    {
        return ContainsCharacter("、。，．・；", character);
    }

    private static bool ContainsCharacter(string characters, char character)
    {
        // String.IndexOf(char) compares ordinally and returns -1 when the character is absent.
        return (characters.IndexOf(character) >= 0);
    }

    private static bool IsInRange(char character, char first, char last)
    {
        // Both bounds are inclusive; if first is greater than last, nothing matches.
        return ((character >= first) && (character <= last));
    }
}
