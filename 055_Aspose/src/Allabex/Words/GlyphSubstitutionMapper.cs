/*
 * Builds a CharacterMap for one font and registers characters in it. AddCharacter may first split
 * one of two special code points into two others, and may convert the code point, before the glyph
 * is added. When a code point has an entry in a static table, each substitute code point listed
 * there is registered against the same glyph index.
 */
namespace Allabex.Words
{
    internal sealed partial class GlyphSubstitutionMapper
    {
        /// <summary>
        /// Maps a code point to an array of one or three substitute code points. The table is
        /// filled once in the static constructor and is shared by every instance.
        /// </summary>
        private static readonly CodePointArrayMap substitutionTable;

        /// <summary>
        /// The map is created from the font when the object is built, and every character added
        /// through this instance goes into it.
        /// </summary>
        private readonly CharacterMap glyphMap;
        static GlyphSubstitutionMapper()
        {
            substitutionTable = new CodePointArrayMap();
            substitutionTable.Add(3656, new int[3]
            {
            63242,
            63237,
            63251
            });
            substitutionTable.Add(3657, new int[3]
            {
            63243,
            63238,
            63252
            });
            substitutionTable.Add(3658, new int[3]
            {
            63244,
            63239,
            63253
            });
            substitutionTable.Add(3659, new int[3]
            {
            63245,
            63240,
            63254
            });
            substitutionTable.Add(3660, new int[3]
            {
            63246,
            63241,
            63255
            });
            substitutionTable.Add(3633, new int[1]
            {
            63248
            });
            substitutionTable.Add(3636, new int[1]
            {
            63233
            });
            substitutionTable.Add(3637, new int[1]
            {
            63234
            });
            substitutionTable.Add(3638, new int[1]
            {
            63235
            });
            substitutionTable.Add(3639, new int[1]
            {
            63236
            });
            substitutionTable.Add(3655, new int[1]
            {
            63250
            });
            substitutionTable.Add(3661, new int[1]
            {
            63249
            });
            substitutionTable.Add(3640, new int[1]
            {
            63256
            });
            substitutionTable.Add(3641, new int[1]
            {
            63257
            });
            substitutionTable.Add(3642, new int[1]
            {
            63258
            });
            substitutionTable.Add(3597, new int[1]
            {
            63247
            });
            substitutionTable.Add(3600, new int[1]
            {
            63232
            });
        }

        internal GlyphSubstitutionMapper(Font2 font)
        {
            glyphMap = font.CreateCharacterMap(false, false, true);
        }

        internal CharacterMap GetGlyphMap()
        {
            return glyphMap;
        }

        internal void AddCharacter(int character, bool convertCharacter)
        {
            // Code point 3635 is expanded by first adding 3661 and then 3634, with the same
            // conversion flag. There is no return, so 3635 itself is still added afterwards.
            // Because 3661 has a table entry, its substitute is registered too.
            if (character == 3635)
            {
                AddCharacter(3661, convertCharacter);
                AddCharacter(3634, convertCharacter);
            }
            // Code point 3763 gets the same treatment: 3789 and 3762 are added first, then 3763
            // itself.
            if (character == 3763)
            {
                AddCharacter(3789, convertCharacter);
                AddCharacter(3762, convertCharacter);
            }
            // Only code points up to 65535 can be converted, because a cast of a larger value to
            // char would drop its high bits. Larger values, and every value when convertCharacter
            // is false, are added unchanged.
            int mappedCharacter = (!convertCharacter || character > 65535) ? character : CharUtilities.ConvertCharacter((char)character);
            AddWithSubstitutes(mappedCharacter);
        }

        private void AddWithSubstitutes(int character)
        {
            // The glyph index returned for the base character is the one handed to each
            // substitute, so all substitutes point at the base character's glyph.
            int glyphIndex = glyphMap.GetOrAddGlyph(character);
            int[] substitutes = GetSubstitutes(character);
            // A null result means the code point has no table entry, and then only the character
            // itself is added.
            if (substitutes != null)
            {
                int[] substituteArray = substitutes;
                foreach (int substitute in substituteArray)
                {
                    AddSubstitute(substitute, glyphIndex);
                }
            }
        }
    }
}
