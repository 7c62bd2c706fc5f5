/*
 * Extension methods that store a text editor's text and a string-to-int dictionary in static
 * Profile stores, keyed by a caller-supplied key with a fixed prefix. The load methods remove a
 * stored entry if reading it throws. HighlightXML scans the text of a rich text box from tag to
 * tag, using a small state machine inside each tag to choose selection colours for names,
 * attributes and quoted values.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.Personalization;
using Allabex.Core.MonoControls.RichTextBox;
using Color=System.Drawing.Color;

namespace Allabex.Core.MonoViews.Utils
{
    public static class TextEditorUtils
    {
        /// <summary>
        /// There is one store per value type, and both are shared by every editor. The prefixes
        /// "TEXTEDITOR_" and "TEXTEDITORTEXT_" keep the two kinds of key apart.
        /// </summary>
        private static readonly Profile<SerializableDictionary<string, int>> m_profile = new Profile<SerializableDictionary<string, int>>();
        private static readonly Profile<string> m_profile1 = new Profile<string>();

        #region Методы работы с данными

        public static void SaveText(this MonoTextEditor ute, string key)
        {
            // Null or empty text is not saved, so any text stored earlier under the key stays in
            // place.
            if (!string.IsNullOrEmpty(ute.Text))
            {
                m_profile1.Add(string.Format("TEXTEDITORTEXT_{0}", key), ute.Text);
            }
        }

        public static void LoadText(this MonoTextEditor ute, string key)
        {
            string k = string.Format("TEXTEDITORTEXT_{0}", key);
            try
            {
                string text = m_profile1.Get(k);
                if (!string.IsNullOrEmpty(text))
                {
                    // Bare "\n" separators in the stored text are turned into the platform newline
                    // before the value is assigned.
                    ute.Value = text.Replace("\n", Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // If reading fails, the entry is removed so that the next load finds nothing, and
                // the editor is left unchanged.
                m_profile1.Remove(k);
            }
        }

        public static void SaveProfile(this MonoTextEditor ute, string key, SerializableDictionary<string, int> data)
        {
            if (data != null)
            {
                m_profile.Add(string.Format("TEXTEDITOR_{0}", key), data);
            }
        }

        public static SerializableDictionary<string, int> LoadProfile(this MonoTextEditor ute, string key)
        {
            var k = string.Format("TEXTEDITOR_{0}", key);
            try
            {
                // Never returns null: a missing or unreadable entry gives a new empty dictionary.
                return m_profile.Get(k) ?? new SerializableDictionary<string, int>();
            }
            catch (Exception)
            {
                m_profile.Remove(k);
            }
            return new SerializableDictionary<string, int>();
        }

        #endregion

        #region Редактор расширенных настроек
        /// <summary>
        /// Public mutable colours, so changing them affects every later call.
        /// </summary>
        public static Color HC_NODE = Color.Firebrick;
        public static Color HC_STRING = Color.Blue;
        public static Color HC_ATTRIBUTE = Color.Red;
        public static Color HC_COMMENT = Color.GreenYellow;
        public static Color HC_INNERTEXT = Color.Black;
        public static void HighlightXML(RichTextBox rtb)
        {
            int last = 0;
            string text = rtb.Text;
            int start;
            int end;
            int lastEnd = -1;
            while (last < text.Length)
            {
                start = text.IndexOf('<', last);
                if (start < 0)
                {
                    rtb.SelectionColor = HC_INNERTEXT;
                    break;
                }
                // lastEnd stays -1 until the first tag has been parsed, so the inner-text colour
                // is only set in the gaps between tags.
                if (lastEnd > 0)
                {
                    rtb.SelectionColor = HC_INNERTEXT;
                }
                end = text.IndexOf('>', start + 1);
                // An unclosed '<' stops the scan. Because end is greater than start, reading
                // text[start + 1] below stays in range.
                if (end < 0) return;

                last = end + 1;
                lastEnd = end;
                // Anything that opens with "<!" is coloured as a comment as a whole, without being
                // parsed.
                if (text[start + 1] == '!')
                {
                    rtb.SelectionColor = HC_COMMENT;
                }
                else
                {
                    string s = text.Substring(start + 1, end - start - 1);

                    bool inString = false;
                    // States: 0 is leading whitespace, 1 the tag name, 2 the gap before an
                    // attribute, 3 the attribute name and 4 the value. For <a b="c">, the space
                    // after "a" sets the node colour (state 2), "b" moves to state 3, "=" sets the
                    // attribute colour (state 4), and the closing quote sets inString back to
                    // false and returns to state 2.
                    int state = 0;
                    for (int i = 0; i < s.Length; i++)
                    {
                        // The quote toggle happens before the switch, so in state 4 the closing
                        // quote already sees inString as false.
                        if (s[i] == '"') inString = !inString;

                        if (s[i] == '"')
                        {
                            rtb.SelectionColor = HC_STRING;
                        }
                        switch (state)
                        {
                            case 0:
                                if (!Char.IsWhiteSpace(s, i))
                                {
                                    state = 1;
                                }
                                break;
                            case 1:
                                if (Char.IsWhiteSpace(s, i))
                                {
                                    rtb.SelectionColor = HC_NODE;
                                    state = 2;
                                }
                                break;
                            case 2:
                                if (!Char.IsWhiteSpace(s, i))
                                {
                                    state = 3;
                                }
                                break;
                            case 3:
                                if (Char.IsWhiteSpace(s, i) || s[i] == '=')
                                {
                                    rtb.SelectionColor = HC_ATTRIBUTE;
                                    state = 4;
                                }
                                break;
                            case 4:
                                if (s[i] == '"' && !inString) state = 2;
                                break;
                        }
                    }
                    // A tag that is only a name, such as <br>, ends the loop in state 1, so the
                    // name colour is applied here.
                    if (state == 1)
                    {
                        rtb.SelectionColor = HC_NODE;
                    }

                }
            }
        }
        #endregion
    }
}
