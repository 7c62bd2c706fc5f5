/*
 * A StringReader that counts consumed characters in Position and adds parsing helpers for blanks,
 * integers, keywords, dotted task names and quoted strings with backslash escapes. Position grows
 * only through Read and ReadToEnd, and the bulk read overrides throw NotSupportedException. The
 * helpers therefore use Peek to look ahead and Read to consume one char at a time, keeping
 * Position in step with what was taken. The eofAllowed flag decides whether running out of input
 * ends a helper quietly or throws an exception whose message includes Position.
 */
namespace Allabex.Utilities;

using System;
using System.Globalization;
using System.IO;

public class StringSequenceReader : StringReader
{
    public StringSequenceReader(string s) : base(s)
    {
        Position = 0;
    }

    #region Reading
    public override int Read()
    {
        var code = base.Read();
        // Each single-char read advances Position by one; Peek never changes it.
        Position++;
        return code;
    }

    public override int ReadBlock(char[] buffer, int index, int count)
    {
        throw new NotSupportedException("Метод ReadBlock не поддерживается");
    }

    public override string ReadLine()
    {
        throw new NotSupportedException("Метод ReadLine не поддерживается");
    }

    public override string ReadToEnd()
    {
        var result = base.ReadToEnd();
        if (result != null)
            Position += result.Length;

        return result;
    }

    public override int Read(char[] buffer, int index, int count)
    {
        throw new NotSupportedException("Метод Read не поддерживается");
    }
    #endregion

    public int Read(bool eofAllowed)
    {
        int code = Read();
        if ((code < 0) && (!eofAllowed))
            ThrowNotAllowedEofException();
        return code;
    }

    public int Position { get; private set; }

    #region Peeking

    public int Peek(bool eofAllowed)
    {
        int code = Peek();
        if ((code < 0) && (!eofAllowed))
            ThrowNotAllowedEofException();
        return code; ;
    }

    public char PeekEofNotAllowed()
    {
        int code = Peek();
        if (code < 0)
            ThrowNotAllowedEofException();
        return (char)code;
    }
    #endregion

    /// <summary>
    /// Consumes white space up to the next non-blank char. With eofAllowed false, blanks running to
    /// the end of input raise the end-of-input exception.
    /// </summary>
    public void SkipBlanks(bool eofAllowed)
    {
        while (true)
        {
            int code = Peek(eofAllowed);
            if (code < 0)
                break;

            char ch = (char)code;
            if (!char.IsWhiteSpace(ch))
                break;

            Read();
        }
    }

    public char ReadEofNotAllowed()
    {
        int code = Read();
        if (code < 0)
            ThrowNotAllowedEofException();
        return (char)code;
    }

    public char ReadEscapedSequence()
    {
        // Called after a backslash. n, r and t become control characters, and any other char is
        // returned as itself, so \" gives a quote and \\ a backslash.
        char ch = ReadEofNotAllowed();
        switch (ch)
        {
            case 'n':
                ch = '\n';
                break;
            case 'r':
                ch = '\r';
                break;
            case 't':
                ch = '\t';
                break;
        }
        return ch;
    }

    public bool ReadInteger(bool eofAllowed, out int result)
    {
        string digits = string.Empty;
        while (true)
        {
            int code = Peek(eofAllowed);
            if (code < 0)
                break;

            char ch = (char)code;
            // char.IsNumber also accepts non-ASCII digits and numeric symbols, which int.TryParse may
            // reject; a run of digits too long for an int is rejected as well.
            if (!char.IsNumber(ch))
                break;

            Read(eofAllowed);
            digits += ch;
        }

        // With no digits read, TryParse fails and the method returns false with result 0, having
        // consumed nothing. A digit run too long for an int also fails after being consumed.
        bool ok = int.TryParse(digits, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out result);

        return ok;
    }

    public string ReadKeyword(bool eofAllowed)
    {
        bool first = true;
        string keyword = string.Empty;
        while (true)
        {
            int code = Peek(eofAllowed);
            if (code < 0)
                break;

            char ch = (char)code;
            if (first)
            {
                // The first char must be a letter, and the rest letters, digits or underscores.
                // Otherwise nothing is consumed and "" is returned, so "_a1" gives "".
                if (!char.IsLetter(ch))
                    break;
                keyword += (char)Read();
                first = false;
            }
            else
            {
                if (!(char.IsLetterOrDigit(ch) || (ch == '_')))
                    break;
                keyword += (char)Read();
            }
        }

        return keyword;
    }

    public string ReadTaskName(bool eofAllowed)
    {
        // Joins keywords separated by dots and skips blanks around each dot, so "A . B.C" reads as
        // "A.B.C". A dot not followed by a keyword is consumed but not appended.
        string taskName = ReadKeyword(eofAllowed);
        SkipBlanks(eofAllowed);
        while (true)
        {
            int code = Peek(eofAllowed);
            if (code < 0)
                break;

            char ch = (char)code;
            if (ch != '.')
                break;

            Read();
            SkipBlanks(eofAllowed);

            string className = ReadKeyword(eofAllowed);
            if (string.IsNullOrEmpty(className))
                break;

            taskName += ch + className;
            SkipBlanks(eofAllowed);
        }

        return taskName;
    }

    public string ReadQuotedString(bool eofAllowed)
    {
        // SkipBlanks(false) throws at end of input before the quote check, whatever eofAllowed
        // says.
        SkipBlanks(false);
        char ch = (char)Peek(eofAllowed);
        if (!IsQuotedStringOpen(ch))
            throw new Exception(string.Format(LocalizableResources.StringSequenceReader_ReadSmartQuotedString_Ошибка_синтаксиса__Ожидается_открывающая_кавычка__Позиция__0__, Position));

        Read();
        string text = string.Empty;
        while (true)
        {
            // The closing double quote ends the string; running out of input first raises the
            // end-of-input exception.
            ch = ReadEofNotAllowed();
            if (IsQuotedStringOpen(ch))
            {
                break;
            }
            else if (ch == '\\')
            {
                ch = ReadEscapedSequence();
            }

            text += ch;
        }

        return text;
    }

    public string ReadSmartQuotedString(bool eofAllowed)
    {
        SkipBlanks(false);
        char ch = (char)Peek(eofAllowed);
        if (!IsSmartQuotedStringOpen(ch))
            throw new Exception(string.Format(LocalizableResources.StringSequenceReader_ReadSmartQuotedString_Ошибка_синтаксиса__Ожидается_открывающая_кавычка__Позиция__0__, Position));

        Read();
        string text = string.Empty;
        while (true)
        {
            char qot = ReadEofNotAllowed();
            // The closing quote must be the same char that opened the string, so in 'it"s' the
            // double quote is kept as text.
            if (qot == ch)
            {
                break;
            }
            else if (qot == '\\')
            {
                qot = ReadEscapedSequence();
            }

            text += qot;
        }

        return text;
    }

    public static bool IsQuotedStringOpen(char ch)
    {
        return ch == '\"';
    }

    public static bool IsSmartQuotedStringOpen(char ch)
    {
        switch (ch)
        {
            case '\"':
            case '\'':
            case '`':
                return true;
        }
        return false;
    }

    public void ThrowNotAllowedEofException()
    {
        throw new Exception(string.Format(LocalizableResources.StringSequenceReader_ThrowNotAllowedEofException_Неожиданный_конец_строки__Позиция__0__, Position));
    }
}
