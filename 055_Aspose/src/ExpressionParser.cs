/*
 * Turns an expression string in a C#-like syntax into a tree of ExpressionNode objects, using a
 * hand-written lexer and a recursive-descent parser. NextToken reads characters through the base
 * class's CurrentChar and NextChar and stores the current token in tokenKind and tokenText, which
 * every parse method reads. Each parse method is entered with the first token of its construct
 * already current and returns with the token after that construct current. Lookahead works by
 * recording tokens into a queue (SaveTokens, NextRecordedToken) and handing the queue back to the
 * lexer (RestoreTokens), which replays it before reading more characters. ParseExpression and
 * ParseQuery are the two entry points.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

internal sealed partial class ExpressionParser : ExpressionParserBase
{
    /// <summary>
    /// The shared literal nodes are reused for every true, false and null in every parsed
    /// expression instead of creating a new constant node each time.
    /// </summary>
    static readonly ExpressionNode trueliteral = ConstantExpressionFactory.Create(true);
    static readonly ExpressionNode falseLiteral = ConstantExpressionFactory.Create(false);
    static readonly ExpressionNode nullliteral = ConstantExpressionFactory.Null;

    /// <summary>
    /// The current token's kind, shared by the lexer that sets it and every parse method that tests
    /// it. Integer literal kinds are flag combinations, so some checks test bits rather than
    /// compare for equality.
    /// </summary>
    TokenKind tokenKind;
    /// <summary>
    /// Text of the current token. For literals this is the decoded content without quotes or
    /// numeric suffixes, and for hex numbers it is without the 0x prefix.
    /// </summary>
    string tokenText;
    /// <summary>
    /// Tokens waiting to be replayed after backtracking. NextToken sets this to null as soon as it
    /// empties, so a non-null queue holds at least one token.
    /// </summary>
    Queue pendingTokens;

    /// <summary>
    /// Parses one whole expression: it rejects empty input, reads the first token, parses from the
    /// lowest-precedence rule, and then requires that no tokens are left over.
    /// </summary>
    protected override IParsedExpression ParseExpression()
    {
        ValidateExpression();
        var expr = ParseConditionalExpression();
        // Without this check, input such as "1 2" would quietly return the node for 1 and ignore
        // the rest.
        EnsureEndOfExpression();
        return expr;
    }

    /// <summary>
    /// Rejects input that is empty or only whitespace before any token is read, and then loads the
    /// first token so the parse methods find it current.
    /// </summary>
    void ValidateExpression()
    {
        SkipWhitespace();
        if (CurrentChar() == EndChar())
            throw new ExpressionException("An expression can not be empty.");
        NextToken();
    }

    /// <summary>
    /// Succeeds when the current token is End, or when its text is exactly the end character; any
    /// other leftover token raises an error.
    /// </summary>
    void EnsureEndOfExpression()
    {
        if (tokenKind == TokenKind.End)
            return;
        if (tokenText.Length != 1 || tokenText[0] != EndChar())
            throw new ExpressionException("Unexpected end of expression.");
    }

    /// <summary>
    /// Handles "c ? a : b" with the lowest precedence. The condition is parsed one level down,
    /// while both branches recurse into this method, so "a ? b : c ? d : e" groups as "a ? b : (c ?
    /// d : e)".
    /// </summary>
    ExpressionNode ParseConditionalExpression()
    {
        var expr = ParseNullCoalescingExpression();
        if (tokenKind == TokenKind.Question)
        {
            NextToken();
            var expr1 = ParseConditionalExpression();
            // The true branch must be followed by a colon; a missing colon is reported here
            // instead of leaving a stray token behind.
            ValidateToken(TokenKind.Colon, "Colon is expected.");
            NextToken();
            var expr2 = ParseConditionalExpression();
            expr = ConditionalExpressionFactory.Create(expr, expr1, expr2, GetContext());
        }
        return expr;
    }

    /// <summary>
    /// Handles "??" as right-associative by recursing on the right operand, so "a ?? b ?? c" builds
    /// Coalesce(a, Coalesce(b, c)).
    /// </summary>
    ExpressionNode ParseNullCoalescingExpression()
    {
        var left = ParseConditionalOrExpression();
        if (tokenKind == TokenKind.DoubleQuestion)
        {
            NextToken();
            var right = ParseNullCoalescingExpression();
            left = BinaryExpressionFactory.Coalesce(left, right, GetContext());
        }
        return left;
    }

    /// <summary>
    /// Handles "||". This method and the binary levels below it loop instead of recursing, which
    /// makes them left-associative: "a || b || c" builds OrElse(OrElse(a, b), c).
    /// </summary>
    ExpressionNode ParseConditionalOrExpression()
    {
        var left = ParseConditionalAndExpression();
        while (tokenKind == TokenKind.DoubleBar)
        {
            NextToken();
            var right = ParseConditionalAndExpression();
            left = BinaryExpressionFactory.OrElse(left, right, GetContext());
        }
        return left;
    }

    /// <summary>
    /// Handles "&amp;&amp;", which binds tighter than "||" because ParseConditionalOrExpression
    /// calls this method for each of its operands.
    /// </summary>
    ExpressionNode ParseConditionalAndExpression()
    {
        var left = ParseLogicalOrExpression();
        while (tokenKind == TokenKind.DoubleAmpersand)
        {
            NextToken();
            var right = ParseLogicalOrExpression();
            left = BinaryExpressionFactory.AndAlso(left, right, GetContext());
        }
        return left;
    }

    /// <summary>
    /// Handles the single "|" operator. It ranks below "^" and "&amp;", so "a | b &amp; c" groups
    /// as "a | (b &amp; c)".
    /// </summary>
    ExpressionNode ParseLogicalOrExpression()
    {
        var left = ParseExclusiveOrExpression();
        while (tokenKind == TokenKind.Bar)
        {
            NextToken();
            var right = ParseExclusiveOrExpression();
            left = BinaryExpressionFactory.Or(left, right, GetContext());
        }
        return left;
    }

    /// <summary>
    /// Handles "^", between "|" and "&amp;" in precedence.
    /// </summary>
    ExpressionNode ParseExclusiveOrExpression()
    {
        var left = ParseLogicalAndExpression();
        while (tokenKind == TokenKind.Caret)
        {
            NextToken();
            var right = ParseLogicalAndExpression();
            left = BinaryExpressionFactory.ExclusiveOr(left, right, GetContext());
        }
        return left;
    }

    /// <summary>
    /// Handles the single "&amp;" operator, which binds looser than equality, so "a &amp; b == c"
    /// groups as "a &amp; (b == c)".
    /// </summary>
    ExpressionNode ParseLogicalAndExpression()
    {
        var left = ParseEqualityExpression();
        while (tokenKind == TokenKind.Ampersand)
        {
            NextToken();
            var right = ParseEqualityExpression();
            left = BinaryExpressionFactory.And(left, right, GetContext());
        }
        return left;
    }

    /// <summary>
    /// Handles "==" and "!=" left to right; "a == b != c" builds NotEqual(Equal(a, b), c).
    /// </summary>
    ExpressionNode ParseEqualityExpression()
    {
        var left = ParseRelationalExpression();
        while (tokenKind == TokenKind.DoubleEqual ||
            tokenKind == TokenKind.ExclamationEqual)
        {
            // The operator is copied before NextToken overwrites tokenKind; the switch needs it
            // after the right operand has been parsed.
            var op = tokenKind;
            NextToken();
            var right = ParseRelationalExpression();

            switch (op)
            {
                case TokenKind.ExclamationEqual:
                    left = BinaryExpressionFactory.NotEqual(left, right, GetContext());
                    break;
                case TokenKind.DoubleEqual:
                    left = BinaryExpressionFactory.Equal(left, right, GetContext());
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }
        return left;
    }

    /// <summary>
    /// Handles "&lt;", "&lt;=", "&gt;" and "&gt;=". The lexer has already split "&lt;=" and
    /// "&lt;&lt;" into separate kinds, so this level does not see shift operators.
    /// </summary>
    ExpressionNode ParseRelationalExpression()
    {
        var left = ParseShiftExpression();
        while (tokenKind == TokenKind.GreaterThan ||
            tokenKind == TokenKind.GreaterThanEqual ||
            tokenKind == TokenKind.LessThan ||
            tokenKind == TokenKind.LessThanEqual)
        {
            var op = tokenKind;
            NextToken();
            var right = ParseShiftExpression();

            switch (op)
            {
                case TokenKind.LessThanEqual:
                    left = BinaryExpressionFactory.LessThanOrEqual(left, right, GetContext());
                    break;
                case TokenKind.GreaterThanEqual:
                    left = BinaryExpressionFactory.GreaterThanOrEqual(left, right, GetContext());
                    break;
                case TokenKind.LessThan:
                    left = BinaryExpressionFactory.LessThan(left, right, GetContext());
                    break;
                case TokenKind.GreaterThan:
                    left = BinaryExpressionFactory.GreaterThan(left, right, GetContext());
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }
        return left;
    }

    /// <summary>
    /// Handles "&lt;&lt;" and "&gt;&gt;", which rank below addition, so "1 &lt;&lt; 2 + 3" shifts
    /// by 5.
    /// </summary>
    ExpressionNode ParseShiftExpression()
    {
        var left = ParseAdditiveExpression();
        while (tokenKind == TokenKind.DoubleLessThan ||
            tokenKind == TokenKind.DoubleGreaterThan)
        {
            var op = tokenKind;
            NextToken();
            var right = ParseAdditiveExpression();

            switch (op)
            {
                case TokenKind.DoubleLessThan:
                    left = BinaryExpressionFactory.LeftShift(left, right, GetContext());
                    break;
                case TokenKind.DoubleGreaterThan:
                    left = BinaryExpressionFactory.RightShift(left, right, GetContext());
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }
        return left;
    }

    /// <summary>
    /// Handles "+" and "-" left to right; "5 - 2 - 1" builds Subtract(Subtract(5, 2), 1) and
    /// evaluates to 2, not 4.
    /// </summary>
    ExpressionNode ParseAdditiveExpression()
    {
        var left = ParseMultiplicativeExpression();
        while (tokenKind == TokenKind.Plus ||
            tokenKind == TokenKind.Minus)
        {
            var op = tokenKind;
            NextToken();
            var right = ParseMultiplicativeExpression();

            switch (op)
            {
                case TokenKind.Plus:
                    left = BinaryExpressionFactory.Add(left, right, GetContext());
                    break;
                case TokenKind.Minus:
                    left = BinaryExpressionFactory.Subtract(left, right, GetContext());
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }
        return left;
    }

    /// <summary>
    /// Handles "*", "/" and "%", whose operands are unary expressions, so "-a * b" negates a before
    /// multiplying.
    /// </summary>
    ExpressionNode ParseMultiplicativeExpression()
    {
        var left = ParseUnaryExpression();
        while (tokenKind == TokenKind.Asterisk ||
            tokenKind == TokenKind.Slash ||
            tokenKind == TokenKind.Percent)
        {
            var op = tokenKind;
            NextToken();
            var right = ParseUnaryExpression();

            switch (op)
            {
                case TokenKind.Slash:
                    left = BinaryExpressionFactory.Divide(left, right, GetContext());
                    break;
                case TokenKind.Asterisk:
                    left = BinaryExpressionFactory.Multiply(left, right, GetContext());
                    break;
                case TokenKind.Percent:
                    left = BinaryExpressionFactory.Modulo(left, right, GetContext());
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }
        return left;
    }

    /// <summary>
    /// Handles prefix "-", "!" and "~". Each one recurses, so stacked operators nest from the
    /// inside out: the lexer reads "--x" as two Minus tokens, giving Negate(Negate(x)). Casts such
    /// as "(int)x" are handled by ParseParenthesizedExpression instead.
    /// </summary>
    ExpressionNode ParseUnaryExpression()
    {
        if (tokenKind == TokenKind.Minus ||
            tokenKind == TokenKind.Exclamation ||
            tokenKind == TokenKind.Tilde)
        {
            var op = tokenKind;
            NextToken();
            var expr = ParseUnaryExpression();

            switch (op)
            {
                case TokenKind.Tilde:
                    expr = UnaryExpressionFactory.OnesComplement(expr, GetContext());
                    break;
                case TokenKind.Minus:
                    expr = UnaryExpressionFactory.Negate(expr, GetContext());
                    break;
                case TokenKind.Exclamation:
                    expr = UnaryExpressionFactory.Not(expr, GetContext());
                    break;
                default:
                    throw new InvalidOperationException();
            }

            return expr;
        }
        // With no prefix operator, parsing falls through to a primary expression followed by any
        // member accesses and indexers.
        return ParsePostfixExpression();
    }

    /// <summary>
    /// Parses a primary expression and then any number of ".member" and "[index]" suffixes, each
    /// one wrapping the node built so far, so "a.b[0].c" is read left to right.
    /// </summary>
    ExpressionNode ParsePostfixExpression()
    {
        var expr = ParsePrimaryExpression();
        while (true)
        {
            if (tokenKind == TokenKind.Dot)
            {
                // A dot with no primary in front of it ends the loop, and the null check below
                // then reports the missing expression.
                if (expr == null)
                    break;
                NextToken();
                expr = ParseMemberExpression(null, expr);
            }
            else if (tokenKind == TokenKind.OpenBracket)
            {
                // An indexer with no target, as in "[0]", is applied to the implicit instance
                // supplied by the base class.
                if (expr == null)
                    expr = GetImplicitInstance();
                expr = ParseIndexer(expr);
            }
            else
            {
                break;
            }
        }
        // Reached when the current token cannot start an expression, for example an operator where
        // an operand belongs, as in "1 + * 2", or a bare dot.
        if (expr == null)
            throw new ExpressionException("An expression is expected.");
        return expr;
    }

    /// <summary>
    /// Dispatches on the current token kind to the matching literal, identifier or parenthesis
    /// parser. It returns null, without consuming anything, when no primary expression starts here.
    /// </summary>
    ExpressionNode ParsePrimaryExpression()
    {
        switch (tokenKind)
        {
            case TokenKind.CharacterLiteral:
                return ParseCharConstant();
            case TokenKind.SingleLiteral:
                return ParseSingleLiteral();
            case TokenKind.DecimalLiteral:
                return ParseDecimalLiteral();
            case TokenKind.Identifier:
                return ParseIdentifier();
            case TokenKind.StringLiteral:
                return ParseStringLiteral();
            case TokenKind.DoubleLiteral:
                return ParseRealLiteral();
            case TokenKind.OpenParen:
                return ParseParenthesizedExpression();
            default:
                // Integer literals carry extra hex and suffix bits, so they are matched by testing
                // the IntegerLiteral bit instead of listing every combination as a case.
                if ((tokenKind & TokenKind.IntegerLiteral) != 0)
                    return ParseIntegerLiteral();
                return null;
        }
    }

    /// <summary>
    /// The token text is already unquoted and unescaped by the lexer. CreateConstant both builds
    /// the node and moves past the token.
    /// </summary>
    ExpressionNode ParseStringLiteral()
    {
        return CreateConstant(tokenText);
    }

    /// <summary>
    /// The lexer makes sure a char literal decodes to exactly one character, so taking the first
    /// character cannot fail.
    /// </summary>
    ExpressionNode ParseCharConstant()
    {
        return CreateConstant(tokenText[0]);
    }

    /// <summary>
    /// The lexer has already removed the f/F suffix from the text. A NaN result from NumberParser
    /// is reported as an invalid float literal.
    /// </summary>
    ExpressionNode ParseSingleLiteral()
    {
        var value = NumberParser.ParseSingle(tokenText);
        if (float.IsNaN(value))
            ThrowInvalidLiteral(typeof(float));
        return CreateConstant(value);
    }

    /// <summary>
    /// Used for d/D-suffixed literals and for unsuffixed numbers that contain a fraction or an
    /// exponent. A NaN result is reported as an invalid double.
    /// </summary>
    ExpressionNode ParseRealLiteral()
    {
        var value = NumberParser.ParseDouble(tokenText);
        if (double.IsNaN(value))
            ThrowInvalidLiteral(typeof(double));
        return CreateConstant(value);
    }

    /// <summary>
    /// Parses an m/M-suffixed literal with invariant culture and float style, so a fraction and an
    /// exponent are accepted, as in "1.5e2m".
    /// </summary>
    [PortingNote("Autoporting of decimals is not supported.")]
    ExpressionNode ParseDecimalLiteral()
    {
        decimal d;
        if (!decimal.TryParse(tokenText, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            ThrowInvalidLiteral(typeof(decimal));
        return CreateConstant(d);
    }

    /// <summary>
    /// Reads the hex and long-suffix bits from the token kind; the overload reads the unsigned bit
    /// itself.
    /// </summary>
    ExpressionNode ParseIntegerLiteral()
    {
        var hasHex = (tokenKind & TokenKind.HexLiteral) != 0;
        var hasSuffixL = (tokenKind & TokenKind.LongSuffix) != 0;
        return ParseIntegerLiteral(hasHex, hasSuffixL);
    }

    /// <summary>
    /// Picks the first type that can hold the value, the same way C# chooses the type of an integer
    /// literal. Without a suffix, 5 becomes int, 3000000000 becomes uint, 5000000000 becomes long
    /// and 10000000000000000000 becomes ulong. With U it becomes uint or ulong; with L it becomes
    /// long or ulong; with both it becomes ulong. A value too large for ulong fails to parse and is
    /// reported as invalid.
    /// </summary>
    [PortingNote("Java uses ParseIntegerLiteralJava.")]
    ExpressionNode ParseIntegerLiteral(bool hasHex, bool hasSuffixL)
    {
        // The hex token text has no 0x prefix, which NumberStyles.HexNumber needs, so "0xFF"
        // parses as 255.
        var numberstyle = hasHex ? NumberStyles.HexNumber : NumberStyles.Integer;
        ulong num;
        if (!ulong.TryParse(tokenText, numberstyle, CultureInfo.InvariantCulture, out num))
            ThrowInvalidLiteral(typeof(ulong));

        // The L check on the next line is needed because "5UL" must become ulong even though 5
        // would fit in uint.
        if ((tokenKind & TokenKind.UnsignedSuffix) != 0)
        {
            if (!hasSuffixL && (num <= uint.MaxValue))
                return CreateConstant((uint)num);
            return CreateConstant(num);
        }

        if (!hasSuffixL)
        {
            if (num <= int.MaxValue)
                return CreateConstant((int)num);
            if (num <= uint.MaxValue)
                return CreateConstant((uint)num);
        }

        // Reached for L-suffixed values and for unsuffixed values above uint.MaxValue.
        if (num <= long.MaxValue)
            return CreateConstant((long)num);

        return CreateConstant(num);
    }

    /// <summary>
    /// Wraps a literal value and advances past its token, so the caller returns with the next token
    /// current.
    /// </summary>
    ExpressionNode CreateConstant(object value)
    {
        return FinalizeToken(ConstantExpressionFactory.Create(value));
    }

    /// <summary>
    /// Puts the raw token text and the target type into the message; it always throws, so callers
    /// do not continue after it.
    /// </summary>
    void ThrowInvalidLiteral(Type type)
    {
        throw new ExpressionException(string.Format("Literal '{0}' does not represent a valid {1} value.",
            tokenText, type));
    }

    /// <summary>
    /// Handles both a cast "(T)operand" and an ordinary parenthesized expression. After the opening
    /// parenthesis, an identifier that resolves to a type followed by an optional "?" and ")" is a
    /// cast; anything else is replayed and parsed as an expression.
    /// </summary>
    ExpressionNode ParseParenthesizedExpression()
    {
        NextToken();
        if (tokenKind == TokenKind.Identifier)
        {
            var type = TryParseType();
            if (type != null)
            {
                // Records the last token of the type name so that, if this turns out not to be a
                // cast, the lexer can replay from that token.
                var saved = SaveTokens();
                type = TryParseNullable(type, saved);
                if (tokenKind == TokenKind.CloseParen)
                {
                    NextToken();
                    // The cast operand is a unary expression, so "(int)a + b" converts only a.
                    return UnaryExpressionFactory.Convert(ParseUnaryExpression(), type, GetContext());
                }
                // Not a cast, as in "(Math.PI * 2)": the recorded tokens are replayed and the
                // parenthesized content is parsed as an expression.
                RestoreTokens(saved);
            }
        }
        var expr = ParseConditionalExpression();
        ValidateToken(TokenKind.CloseParen, "Closing parenthesis or operator is expected.");
        // The closing parenthesis was checked above; FinalizeToken moves past it.
        return FinalizeToken(expr);
    }

    /// <summary>
    /// Starts a lookahead queue whose first entry is the current token, so RestoreTokens can rewind
    /// to exactly this point.
    /// </summary>
    Queue SaveTokens()
    {
        var queue = new Queue();
        RecordToken(queue);
        return queue;
    }

    /// <summary>
    /// Copies the current token into the queue; tokens are recorded only while a lookahead is open.
    /// </summary>
    void RecordToken(Queue queue)
    {
        queue.Enqueue(new Token(tokenKind, tokenText));
    }

    /// <summary>
    /// Rewinds to the first token of the queue. Tokens that were still waiting from an earlier
    /// rewind are appended after the queue's own tokens, so nested lookaheads replay in the right
    /// order. The queue is never empty because SaveTokens puts a token in it, so the NextToken call
    /// here always finds one.
    /// </summary>
    void RestoreTokens(Queue queue)
    {
        if (pendingTokens != null)
        {
            while (pendingTokens.Count != 0)
                queue.Enqueue(pendingTokens.Dequeue());
        }
        pendingTokens = queue;
        NextToken();
    }

    /// <summary>
    /// Resolves an identifier in a fixed order: a declared parameter (including lambda parameters),
    /// then a type name (possibly dotted) followed by a static member, then the literals and "new",
    /// and last a member of the implicit instance.
    /// </summary>
    ExpressionNode ParseIdentifier()
    {
        var parameter = FindParameter(tokenText);
        if (parameter != null)
            return FinalizeToken(parameter);

        // A type name must be followed by a member, as in "Math.Max(a, b)"; a type alone is not a
        // valid expression here.
        var type = TryParseType();
        if (type != null)
            return TryParseTypeAndMember(type);

        switch (tokenText)
        {
            case "true":
                return FinalizeToken(trueliteral);
            case "false":
                return FinalizeToken(falseLiteral);
            case "null":
                return FinalizeToken(nullliteral);
            case "new":
                return ParseNew();
        }

        // "new", "true", "false" and "null" were handled above, so of the words IsKeyword lists
        // only "in" can reach this error.
        if (IsKeyword(tokenText))
            throw new ExpressionException(string.Format("Illegal usage of keyword '{0}'.", tokenText));

        // Any other name, such as "Name" or "Count()", is treated as a member of the implicit
        // instance.
        return ParseMemberExpression(null, GetImplicitInstance());
    }

    /// <summary>
    /// Resolves the current identifier as a type. A single name is tried first; otherwise
    /// ".identifier" parts are added one at a time until FindType matches, so
    /// "System.Text.StringBuilder" is tried as "System.Text" and then as the full name. On success
    /// the current token is the last identifier of the name.
    /// </summary>
    Type TryParseType()
    {
        // The single-name case returns without advancing, leaving the identifier current.
        var type = FindType(tokenText);
        if (type != null)
            return type;

        // The recorded tokens let a failed dotted lookup rewind to the first identifier, so the
        // same tokens can be parsed again as an ordinary expression.
        var queue = SaveTokens();
        var name = new StringBuilder(tokenText);
        while (true)
        {
            NextRecordedToken(queue);
            if (tokenKind != TokenKind.Dot)
                break;
            name.Append(tokenText);
            NextRecordedToken(queue);
            if (tokenKind != TokenKind.Identifier)
                break;
            name.Append(tokenText);
            // Each longer prefix is looked up in turn, so the shortest dotted name that resolves
            // wins and any later ".member" is left for the caller.
            type = FindType(name.ToString());
            if (type != null)
                return type;
        }
        // No prefix resolved; rewinding puts the first identifier back as the current token.
        RestoreTokens(queue);
        return null;
    }

    /// <summary>
    /// Advances past the token that produced expr; the many single-token cases use it to stay in
    /// step with the rule that a method returns with the following token current.
    /// </summary>
    ExpressionNode FinalizeToken(ExpressionNode expr)
    {
        NextToken();
        return expr;
    }

    /// <summary>
    /// Parses "new T(args)", "new T(args) { ... }", "new T { ... }" and the anonymous form "new {
    /// ... }". An object-creation node is built first and then wrapped with an initializer if a
    /// brace follows.
    /// </summary>
    ExpressionNode ParseNew()
    {
        Type type = null;
        ObjectCreationExpression instanciation = null;
        NextToken();
        if (tokenKind == TokenKind.Identifier)
        {
            // ParseType also moves past the type name and an optional "?", leaving the token that
            // follows the type current.
            type = ParseType();
            // Constructor arguments are parsed with no instance, so lambda syntax is not
            // recognised inside them.
            if (tokenKind == TokenKind.OpenParen)
                instanciation = ObjectCreationExpression.Create(type, ParseArguments(null), GetContext());
        }

        // Without an argument list, a brace is required; the message tells a missing constructor
        // call after a type apart from a bare "new" with nothing usable after it.
        if (instanciation == null)
        {
            if (tokenKind != TokenKind.OpenBrace)
                throw new ExpressionException(type != null
                    ? "An argument list or object initializer is expected."
                    : "An anonymous object initializer is expected.");
            // "new { ... }" with no type uses AnonymousTypeMarker, which ParseMemberInitializers
            // later checks to allow members without an explicit name.
            if (type == null)
                type = typeof(AnonymousTypeMarker);
            instanciation = ObjectCreationExpression.Create(type, ExpressionNode.EmptyArray, GetContext());
        }

        // Reached both after "new T(args)" and after the brace-only forms; without a following
        // brace the creation node is returned unwrapped.
        if (tokenKind == TokenKind.OpenBrace)
            return ObjectInitializerFactory.Create(instanciation, ParseObjectInitializer(instanciation));
        return instanciation;
    }

    /// <summary>
    /// Requires a type name at the current token and moves past it and an optional "?". An
    /// identifier that does not resolve gives the same error as a non-identifier.
    /// </summary>
    Type ParseType()
    {
        Type type = null;
        if (tokenKind == TokenKind.Identifier)
            type = TryParseType();
        if (type == null)
            throw new ExpressionException("A type identifier is expected.");
        return TryParseNullable(type, null);
    }

    /// <summary>
    /// Entered on "{"; "{ }" gives an empty initializer list. On return the token after "}" is
    /// current.
    /// </summary>
    MemberInitializer[] ParseObjectInitializer(ExpressionNode instance)
    {
        NextToken();

        var membinits = tokenKind != TokenKind.CloseBrace
                            ? ParseMemberInitializers(instance)
                            : MemberInitializer.EmptyArray;

        ValidateToken(TokenKind.CloseBrace, "Closing brace or comma is expected.");
        NextToken();
        return membinits;
    }

    /// <summary>
    /// Parses comma-separated "Name = value" items. For an anonymous type an item may also be a
    /// plain expression, such as "x.Name" or "p", whose member or parameter name becomes the
    /// property name.
    /// </summary>
    MemberInitializer[] ParseMemberInitializers(ExpressionNode instance)
    {
        var list = new ArrayList();

        while (true)
        {
            string name = null;
            ExpressionNode value = null;
            if (tokenKind == TokenKind.Identifier)
            {
                name = tokenText;
                var queue = SaveTokens();
                // One token of lookahead decides the item's form: an identifier followed by "=" is
                // a named initializer, otherwise the identifier is replayed as the start of an
                // expression.
                NextRecordedToken(queue);
                if (tokenKind == TokenKind.Equal)
                {
                    NextToken();
                    value = ParseConditionalExpression();
                }
                else
                {
                    RestoreTokens(queue);
                }
            }

            if (value == null)
            {
                // Only anonymous object initializers accept a value without a name; "new T { x }"
                // is rejected here.
                if (instance.GetExpressionType() != typeof(AnonymousTypeMarker))
                    throw new ExpressionException("A member initializer is expected.");
                value = ParseConditionalExpression();
                name = GetDeclaratorName(value);
            }

            list.Add(MemberInitializer.Create(instance, name, GetContext(), value));
            // Items end at the first token that is not a comma, so a trailing comma before "}"
            // makes the next pass try to parse "}" as an initializer and fail.
            if (tokenKind != TokenKind.Comma) break;
            NextToken();
        }

        return (MemberInitializer[])list.ToArray(typeof(MemberInitializer));
    }

    /// <summary>
    /// Derives an anonymous member's name: "a.b.Name" gives Name and a parameter p gives p. Any
    /// other expression, such as "1 + 2", has no name and is rejected.
    /// </summary>
    static string GetDeclaratorName(ExpressionNode expr)
    {
        if (expr.GetNodeKind() == ExpressionKind.MemberAccess)
            return ((MemberAccessFactory)expr).GetMemberName();
        if (expr.GetNodeKind() != ExpressionKind.Parameter)
            throw new ExpressionException("An anonymous type member declarator is expected.");
        return ((ParameterExpression)expr).GetName();
    }

    /// <summary>
    /// Parses a static member or static call after a resolved type name, as in "int.MaxValue" or
    /// "DateTime.Parse(s)"; an optional "?" before the dot is accepted.
    /// </summary>
    ExpressionNode TryParseTypeAndMember(Type type)
    {
        type = TryParseNullable(type, null);
        ValidateToken(TokenKind.Dot, "Dot is expected.");
        NextToken();

        return ParseMemberExpression(type, null);
    }

    /// <summary>
    /// Moves past the current token and, if a "?" follows, turns a non-nullable value type into its
    /// nullable form and moves past the "?" too. When a queue is given, each token read is also
    /// recorded, so a caller doing lookahead can still rewind. A reference type or an
    /// already-nullable type followed by "?" is an error.
    /// </summary>
    Type TryParseNullable(Type type, Queue queue)
    {
        NextRecordedToken(queue);
        if (tokenKind == TokenKind.Question)
        {
            if (NullableTypeHelper.IsValueType(type) && !NullableTypeHelper.IsNullable(type))
            {
                type = NullableTypeHelper.MakeNullable(type);
                NextRecordedToken(queue);
            }
            else
            {
                throw new ExpressionException(string.Format("Type '{0}' has no nullable form.", type));
            }
        }
        return type;
    }

    /// <summary>
    /// Parses the member name at the current token and an optional argument list. With an instance,
    /// its expression type is used and the member is an instance member; without one, the member is
    /// looked up statically on type.
    /// </summary>
    ExpressionNode ParseMemberExpression(Type type, ExpressionNode instance)
    {
        if (instance != null)
            type = instance.GetExpressionType();

        var name = tokenText;
        NextToken();
        // A following "(" turns the member into a method call; otherwise it is a field or property
        // access.
        if (tokenKind == TokenKind.OpenParen)
        {
            // The instance is passed on so that arguments to instance method calls may be lambdas;
            // static calls get null and take no lambdas.
            var args = ParseArguments(instance);
            if (instance == null)
                return MethodCallFactory.CreateStatic(type, name, args, GetContext());
            return MethodCallFactory.Create(instance, name, args, GetContext());
        }

        if (instance == null)
            return MemberAccessFactory.CreateStatic(type, name, GetContext());
        return MemberAccessFactory.Create(instance, name, GetContext());
    }

    /// <summary>
    /// Entered on "("; "()" gives an empty argument array, and on return the token after ")" is
    /// current.
    /// </summary>
    ExpressionNode[] ParseArguments(ExpressionNode instance)
    {
        NextToken();
        var args = tokenKind != TokenKind.CloseParen
                       ? ParseExpressionList(instance)
                       : ExpressionNode.EmptyArray;
        ValidateToken(TokenKind.CloseParen, "Closing parenthesis or comma is expected.");
        NextToken();
        return args;
    }

    /// <summary>
    /// Parses comma-separated expressions until a token that is not a comma. When instance is not
    /// null, each item is first tried as a lambda and, failing that, parsed as an ordinary
    /// expression.
    /// </summary>
    ExpressionNode[] ParseExpressionList(ExpressionNode instance)
    {
        var list = new ArrayList();
        while (true)
        {
            ExpressionNode argument = null;
            if (instance != null)
                argument = TryParseLambda(instance);
            if (argument == null)
                argument = ParseConditionalExpression();
            list.Add(argument);
            if (tokenKind != TokenKind.Comma) break;
            NextToken();
        }
        return (ExpressionNode[])list.ToArray(typeof(ExpressionNode));
    }

    /// <summary>
    /// Tries to recognise a lambda at the current token using recorded lookahead, returning null
    /// after rewinding when none is found. Recognised forms are "x =&gt; body", "(x) =&gt; body",
    /// "(x, y) =&gt; body" and typed lists such as "(int x, string y) =&gt; body".
    /// </summary>
    ExpressionNode TryParseLambda(ExpressionNode instance)
    {
        // An opening parenthesis may start a lambda or just a parenthesized argument, so several
        // tokens are examined before deciding.
        if (tokenKind == TokenKind.OpenParen)
        {
            var queue = SaveTokens();
            NextRecordedToken(queue);
            if (tokenKind == TokenKind.Identifier)
            {
                // If the first name is a type, what follows must be a parameter name; ParseLambda
                // then takes over with the name current.
                var type = TryParseType();
                if (type != null)
                {
                    type = TryParseNullable(type, queue);
                    if (IsIdentifier())
                        return ParseLambda(instance, type);
                }
                else if (IsIdentifier())
                {
                    // An untyped list is recognised either by a comma right after the first name
                    // or by ")" followed by "=>": "(x, y)" counts as a lambda at the comma, while
                    // "(x)" needs the arrow.
                    NextRecordedToken(queue);
                    var isLambda = tokenKind == TokenKind.Comma;
                    if (tokenKind == TokenKind.CloseParen)
                    {
                        NextRecordedToken(queue);
                        isLambda = tokenKind == TokenKind.Lambda;
                    }
                    if (isLambda)
                    {
                        // Rewinding and then skipping one token leaves the first parameter name
                        // current, which is where ParseLambda expects to start.
                        RestoreTokens(queue);
                        NextToken();
                        return ParseLambda(instance, null);
                    }
                }
            }
            // Not a lambda: rewinding puts the "(" back as the current token for ordinary parsing.
            RestoreTokens(queue);
        }
        else if (IsIdentifier())
        {
            // A single bare name followed by "=>" is a one-parameter lambda, as in "x => x.Age >
            // 18".
            var paramname = tokenText;
            var queue = SaveTokens();
            NextRecordedToken(queue);
            if (tokenKind == TokenKind.Lambda)
                return ParseSingleParameterLambda(instance, paramname);
            RestoreTokens(queue);
        }
        return null;
    }

    /// <summary>
    /// True when the current token is an identifier that the base class accepts as a parameter
    /// name.
    /// </summary>
    bool IsIdentifier()
    {
        return tokenKind == TokenKind.Identifier && IsValidParameterName(tokenText);
    }

    /// <summary>
    /// Parses the parameter list starting at the first name and then the body after "=&gt;". If the
    /// first parameter has a type, all later ones must have one too. Parameters are declared before
    /// the body is parsed, so identifiers in the body resolve to them, and they are removed
    /// afterwards so they do not leak into the rest of the expression.
    /// </summary>
    ExpressionNode ParseLambda(ExpressionNode instance, Type type)
    {
        var parameters = new ArrayList();
        AddLambdaParameter(instance, type, parameters);
        NextToken();
        var typed = type != null;
        while (tokenKind == TokenKind.Comma)
        {
            NextToken();
            // ParseType moves past the type, leaving the parameter name current for the check
            // below.
            type = typed ? ParseType() : null;
            ValidateToken(TokenKind.Identifier, "A parameter name is expected.");
            AddLambdaParameter(instance, type, parameters);
            NextToken();
        }
        ValidateToken(TokenKind.CloseParen, "Closing parenthesis or comma is expected.");
        NextToken();
        ValidateToken(TokenKind.Lambda, "Lambda operator is expected.");
        NextToken();

        var body = ParseConditionalExpression();
        // Removal happens only after the body is built; removing earlier would make body
        // references fall back to members of the implicit instance.
        foreach (ParameterExpression parameter in parameters)
            RemoveParameter(parameter);

        var lambda = new LambdaExpressionNode(body,
            (ParameterExpression[])parameters.ToArray(typeof(ParameterExpression)));
        // The lambda node is wrapped in a constant so it can be passed as an ordinary argument.
        return ConstantExpressionFactory.Create(lambda);
    }

    /// <summary>
    /// Entered with the "=&gt;" token current; the single parameter has no declared type and is in
    /// scope only while its body is parsed.
    /// </summary>
    ExpressionNode ParseSingleParameterLambda(ExpressionNode instance, string paramname)
    {
        var parameter = DeclareParameter(instance, null, paramname);
        NextToken();
        var body = ParseConditionalExpression();
        RemoveParameter(parameter);

        var lambda = new LambdaExpressionNode(body, new ParameterExpression[] { parameter });
        return ConstantExpressionFactory.Create(lambda);
    }

    /// <summary>
    /// Declares a parameter named by the current token and adds it to the list in declaration
    /// order.
    /// </summary>
    void AddLambdaParameter(ExpressionNode instance, Type type, ArrayList parameters)
    {
        var parameter = DeclareParameter(instance, type, tokenText);
        parameters.Add(parameter);
    }

    /// <summary>
    /// Creates the parameter node and registers it with the base class so FindParameter can find it
    /// while the lambda body is parsed.
    /// </summary>
    ParameterExpression DeclareParameter(ExpressionNode instance, Type type, string paramname)
    {
        var parameter = ParameterExpression.Create(instance, type, paramname, GetContext());
        AddParameter(parameter);
        return parameter;
    }

    /// <summary>
    /// Entered on "["; index expressions are parsed with no instance, so lambdas are not recognised
    /// inside brackets. Arrays take exactly one index through ArrayIndex; any other type uses
    /// indexer access with all the indexes.
    /// </summary>
    ExpressionNode ParseIndexer(ExpressionNode target)
    {
        NextToken();
        var exprs = ParseExpressionList(null);
        ValidateToken(TokenKind.CloseBracket, "Closing bracket or comma is expected.");
        NextToken();

        if (target.GetExpressionType().IsArray)
        {
            // "arr[1, 2]" on an array is rejected, while "obj[1, 2]" on a type with an indexer is
            // passed to the indexer factory.
            if (exprs.Length != 1)
                throw new ExpressionException("Indexing of multi-dimensional arrays is not supported.");
            return BinaryExpressionFactory.ArrayIndex(target, exprs[0], GetContext());
        }
        return IndexerAccessFactory.Create(target, exprs, GetContext());
    }

    /// <summary>
    /// Parses a query header of the form "[Type] [name] in collection", for example "int x in
    /// Numbers", "x in Items" or "in Items". Type and name are optional, the literal word "in" is
    /// required, and the collection expression must be the end of the input.
    /// </summary>
    protected override IRenderContext ParseQuery()
    {
        ValidateExpression();

        Type type = null;
        // Types are resolved without nullable support here; a found type leaves its last
        // identifier current, so one NextToken moves to the name.
        if (tokenKind == TokenKind.Identifier)
        {
            type = TryParseType();
            if (type != null)
                NextToken();
        }

        string paramname = null;
        if (IsIdentifier())
        {
            paramname = tokenText;
            NextToken();
        }
        // The word "in" is compared exactly and case-sensitively.
        if (tokenKind != TokenKind.Identifier ||
            !string.Equals(tokenText, "in"))
            throw new ExpressionException(string.Format("Keyword '{0}' is expected.", "in"));
        NextToken();
        var collex = ParseConditionalExpression();
        EnsureEndOfExpression();

        return QueryClauseFactory.Create(collex, type, paramname, GetContext());
    }

    /// <summary>
    /// Advances and, when a lookahead queue is open, records the new token so it can be replayed;
    /// with a null queue it is just NextToken.
    /// </summary>
    void NextRecordedToken(Queue queue)
    {
        NextToken();
        if (queue != null)
            RecordToken(queue);
    }

    /// <summary>
    /// Produces the next token, taking it from the replay queue first when one exists and otherwise
    /// scanning the input. Single-character symbols are tried first, then operators of up to two
    /// characters, then a dot or number, quoted and verbatim strings, identifiers, and the end
    /// marker; any other character is an error.
    /// </summary>
    void NextToken()
    {
        if (pendingTokens != null)
        {
            var token = (Token)pendingTokens.Dequeue();
            // Dropping the empty queue keeps the rule that pendingTokens is either null or
            // non-empty.
            if (pendingTokens.Count == 0)
                pendingTokens = null;
            SetToken(token);
            return;
        }

        // Whitespace between tokens is skipped here and never becomes a token itself.
        SkipWhitespace();
        if (TryReadSymbol('%', TokenKind.Percent))
            return;
        if (TryReadSymbol('(', TokenKind.OpenParen))
            return;
        if (TryReadSymbol(')', TokenKind.CloseParen))
            return;
        if (TryReadSymbol('*', TokenKind.Asterisk))
            return;
        if (TryReadSymbol('+', TokenKind.Plus))
            return;
        if (TryReadSymbol(',', TokenKind.Comma))
            return;
        if (TryReadSymbol('-', TokenKind.Minus))
            return;
        if (TryReadSymbol('/', TokenKind.Slash))
            return;
        if (TryReadSymbol(':', TokenKind.Colon))
            return;
        if (TryReadSymbol('[', TokenKind.OpenBracket))
            return;
        if (TryReadSymbol(']', TokenKind.CloseBracket))
            return;
        if (TryReadSymbol('{', TokenKind.OpenBrace))
            return;
        if (TryReadSymbol('}', TokenKind.CloseBrace))
            return;
        if (TryReadSymbol('^', TokenKind.Caret))
            return;
        if (TryReadSymbol('~', TokenKind.Tilde))
            return;
        // The longest match is at most two characters: "??" is one token and "?" is another, so "a
        // ?? b" and "c ? a : b" lex differently.
        if (TryReadSymbol('?', '?', TokenKind.DoubleQuestion, TokenKind.Question))
            return;
        if (TryReadSymbol('&', '&', TokenKind.DoubleAmpersand, TokenKind.Ampersand))
            return;
        if (TryReadSymbol('|', '|', TokenKind.DoubleBar, TokenKind.Bar))
            return;
        if (TryReadSymbol('!', '=', TokenKind.ExclamationEqual, TokenKind.Exclamation))
            return;
        // "<" may start "<=", "<<" or a single "<"; "<<=" lexes as "<<" followed by "=".
        if (TryReadSymbol('<', '=', '<', TokenKind.LessThanEqual, TokenKind.DoubleLessThan, TokenKind.LessThan))
            return;
        if (TryReadSymbol('>', '=', '>', TokenKind.GreaterThanEqual, TokenKind.DoubleGreaterThan, TokenKind.GreaterThan))
            return;
        // "=" may start "==" for equality, "=>" for a lambda arrow, or a single "=" used only in
        // member initializers.
        if (TryReadSymbol('=', '=', '>', TokenKind.DoubleEqual, TokenKind.Lambda, TokenKind.Equal))
            return;
        // A dot is checked before numbers so that ".5" lexes as a number while "a.b" gives a Dot
        // token.
        if (TryReadDot())
            return;
        if (TryReadNumber())
            return;
        if (TryReadQuotedLiteral())
            return;
        // Verbatim strings are checked before identifiers, so an "@" at the start of a token must
        // begin @"...".
        if (TryReadVerbatimString())
            return;
        if (TryReadIdentifier())
            return;
        // Any character no rule accepts is reported with the character itself in the message.
        if (!TryReadEnd())
            throw new ExpressionException(string.Format("Character '{0}' was unexpected at this position.",
                CurrentChar()));
    }

    /// <summary>
    /// Uses char.IsWhiteSpace, so tabs and line breaks between tokens are skipped as well as
    /// spaces.
    /// </summary>
    void SkipWhitespace()
    {
        while (char.IsWhiteSpace(CurrentChar()))
            NextChar();
    }

    /// <summary>
    /// Copies a replayed or newly built token into the current-token fields.
    /// </summary>
    void SetToken(Token token)
    {
        SetToken(token.GetKind(), token.GetText());
    }

    void SetToken(TokenKind kind, string text)
    {
        tokenKind = kind;
        tokenText = text;
    }

    void SetToken(TokenKind kind, char c)
    {
        SetToken(kind, c.ToString());
    }

    void SetToken(TokenKind kind, char first, char second)
    {
        SetToken(kind, new string(new char[] { first, second }));
    }

    /// <summary>
    /// Matches one exact character, consumes it and sets a one-character token; nothing is consumed
    /// when it does not match.
    /// </summary>
    bool TryReadSymbol(char c, TokenKind kind)
    {
        if (CurrentChar() != c)
            return false;
        NextChar();
        SetToken(kind, c);
        return true;
    }

    /// <summary>
    /// Matches first and then checks whether second follows to form a two-character token;
    /// otherwise the single-character kind is used and only first is consumed.
    /// </summary>
    bool TryReadSymbol(char first, char second, TokenKind doubleKind, TokenKind singleKind)
    {
        if (CurrentChar() != first)
            return false;
        NextChar();
        if (CurrentChar() == second)
        {
            NextChar();
            SetToken(doubleKind, first, second);
        }
        else
        {
            SetToken(singleKind, first);
        }
        return true;
    }

    /// <summary>
    /// Like the two-character form, but with two possible second characters; second is checked
    /// before alternative, and if neither follows only first is consumed.
    /// </summary>
    bool TryReadSymbol(char first, char second, char alternative,
                       TokenKind doubleKind, TokenKind alternativeKind, TokenKind singleKind)
    {
        if (CurrentChar() != first)
            return false;
        NextChar();
        if (CurrentChar() == second)
        {
            NextChar();
            SetToken(doubleKind, first, second);
        }
        else if (CurrentChar() == alternative)
        {
            NextChar();
            SetToken(alternativeKind, first, alternative);
        }
        else
        {
            SetToken(singleKind, first);
        }
        return true;
    }

    /// <summary>
    /// After a dot, a digit means a number with no integer part, as in ".25"; otherwise the dot is
    /// a member-access token.
    /// </summary>
    bool TryReadDot()
    {
        if (CurrentChar() != '.')
            return false;
        NextChar();
        if (CharacterClassifier.IsDigit(CurrentChar()))
            SetToken(ReadNumber(true));
        else
            SetToken(TokenKind.Dot, ".");
        return true;
    }

    /// <summary>
    /// Numbers must start with a digit here; a leading dot is handled by TryReadDot.
    /// </summary>
    bool TryReadNumber()
    {
        if (!CharacterClassifier.IsDigit(CurrentChar()))
            return false;
        SetToken(ReadNumber(false));
        return true;
    }

    /// <summary>
    /// Scans a numeric literal and picks its token kind: hex with "0x", integer with optional U/L
    /// suffixes, or real when there is a fraction, exponent, or f/d/m suffix. Suffix characters are
    /// consumed but not put in the text, so "1.5f" gives SingleLiteral "1.5" and "0x1FuL" gives a
    /// hex literal "1F" with both suffix bits set.
    /// </summary>
    Token ReadNumber(bool startsWithDot)
    {
        var text = new StringBuilder();
        var isReal = startsWithDot;
        if (startsWithDot)
        {
            text.Append('.');
            ReadDigits(text, false);
        }
        else
        {
            // A leading zero is kept in the text, and unless an "x" follows, scanning carries on
            // as decimal, so "012" is the decimal 12.
            if (CurrentChar() == '0')
            {
                AppendCurrent(text);
                if (CurrentChar() == 'x' || CurrentChar() == 'X')
                {
                    NextChar();
                    ExpectDigit(true);
                    // The "0" already appended is dropped so the text holds only the hex digits,
                    // which is the form the integer parser expects.
                    text.Length = 0;
                    ReadDigits(text, true);
                    // Hex literals cannot have a fraction, an exponent or f/d/m suffixes; only the
                    // integer suffixes are read.
                    return new Token(TokenKind.HexLiteral | ReadIntegerSuffix(), text);
                }
            }
            ReadDigits(text, false);
            var suffixKind = ReadIntegerSuffix();
            // An integer with a U or L suffix is finished; "5L." does not go on to read a
            // fraction.
            if (suffixKind != TokenKind.IntegerLiteral)
                return new Token(suffixKind, text);
            // A dot after integer digits must be followed by a digit: "1.5" is real, but
            // "1.ToString()" fails here with "A digit is expected."
            if (CurrentChar() == '.')
            {
                AppendCurrent(text);
                // Exponents need at least one digit, optionally after a sign: "2e5" and "2e-5" are
                // valid, "2e" is an error.
                ExpectDigit(false);
                isReal = true;
                ReadDigits(text, false);
            }
        }

        if (CurrentChar() == 'e' || CurrentChar() == 'E')
        {
            isReal = true;
            AppendCurrent(text);
            if (CurrentChar() == '+' || CurrentChar() == '-')
                AppendCurrent(text);
            ExpectDigit(false);
            ReadDigits(text, false);
        }

        // An f, d or m suffix sets the kind even for integral text, so "3f" is a float and "3m" a
        // decimal.
        if (CurrentChar() == 'f' || CurrentChar() == 'F')
            return CreateSuffixedToken(TokenKind.SingleLiteral, text);
        if (CurrentChar() == 'd' || CurrentChar() == 'D')
            return CreateSuffixedToken(TokenKind.DoubleLiteral, text);
        if (IsDecimalSuffix(CurrentChar()))
            return CreateSuffixedToken(TokenKind.DecimalLiteral, text);

        // No suffix: any fraction or exponent makes the literal a double, otherwise it is an
        // integer.
        var kind = isReal ? TokenKind.DoubleLiteral : TokenKind.IntegerLiteral;
        return new Token(kind, text);
    }

    /// <summary>
    /// Appends digits until the first character that is not a digit (or not a hex digit when hex is
    /// set); it may append none.
    /// </summary>
    void ReadDigits(StringBuilder text, bool hex)
    {
        while (IsDigitChar(hex))
            AppendCurrent(text);
    }

    /// <summary>
    /// Checks only that a digit is present, without consuming it, so the next ReadDigits picks it
    /// up.
    /// </summary>
    void ExpectDigit(bool hex)
    {
        if (!IsDigitChar(hex))
            throw new ExpressionException(hex ? "A hexadecimal digit is expected." : "A digit is expected.");
    }

    /// <summary>
    /// Chooses between the decimal and hex digit tests for the current character.
    /// </summary>
    bool IsDigitChar(bool hex)
    {
        if (!hex)
            return CharacterClassifier.IsDigit(CurrentChar());
        return CharacterClassifier.IsHexDigit(CurrentChar());
    }

    /// <summary>
    /// Reads at most one L and one U in either order, as in "uL", "LU" or "UL", and sets a flag bit
    /// for each. A second L ends the suffix, so in "5LL" the second L is left for the next token.
    /// </summary>
    TokenKind ReadIntegerSuffix()
    {
        var kind = TokenKind.IntegerLiteral;
        while (true)
        {
            if (CurrentChar() == 'l' || CurrentChar() == 'L')
            {
                // Stopping here, instead of reporting an error, leaves the repeated L for the next
                // token to handle.
                if ((kind & TokenKind.LongSuffix) != 0)
                    break;
                kind |= TokenKind.LongSuffix;
                NextChar();
            }
            else if (IsUnsignedSuffix(CurrentChar()) && (kind & TokenKind.UnsignedSuffix) == 0)
            {
                kind |= TokenKind.UnsignedSuffix;
                NextChar();
            }
            else
            {
                break;
            }
        }
        return kind;
    }

    static bool IsUnsignedSuffix(char c)
    {
        return c == 'u' || c == 'U';
    }

    static bool IsDecimalSuffix(char c)
    {
        return c == 'm' || c == 'M';
    }

    /// <summary>
    /// The suffix character is consumed after the token is built, so it never appears in the token
    /// text.
    /// </summary>
    Token CreateSuffixedToken(TokenKind kind, StringBuilder text)
    {
        var token = new Token(kind, text);
        NextChar();
        return token;
    }

    /// <summary>
    /// A double quote starts a string literal and a single quote starts a char literal; both are
    /// decoded by ReadQuotedLiteral.
    /// </summary>
    bool TryReadQuotedLiteral()
    {
        TokenKind kind;
        switch (CurrentChar())
        {
            case '"':
                kind = TokenKind.StringLiteral;
                break;
            case '\'':
                kind = TokenKind.CharacterLiteral;
                break;
            default:
                return false;
        }
        var text = ReadQuotedLiteral();
        SetToken(kind, text);
        return true;
    }

    /// <summary>
    /// Reads up to the matching quote, decoding escapes, and returns the content without the
    /// quotes. Reaching the end marker or a line-break character before the closing quote is an
    /// error. A char literal must decode to exactly one character, so '\n' is valid but 'ab' and ''
    /// are not.
    /// </summary>
    string ReadQuotedLiteral()
    {
        var quote = CurrentChar();
        NextChar();
        var text = new StringBuilder();
        while (true)
        {
            // Escapes are handled before the quote test, so \" inside a string does not end it.
            if (CurrentChar() == '\\')
            {
                ReadEscapeSequence(text);
                continue;
            }
            if (CurrentChar() == quote)
                break;
            if (CurrentChar() == EndChar())
                throw new ExpressionException("A string or char literal is not terminated.");
            // Regular literals must stay on one line; a verbatim string is the way to include a
            // line break.
            if (IsNewLine(CurrentChar()))
                throw new ExpressionException("Illegal usage of a new line character in a string or char literal.");
            AppendCurrent(text);
        }
        NextChar();
        // The length is checked after decoding, so an escape counts as the single character it
        // produces.
        if (quote == '\'' && text.Length != 1)
            throw new ExpressionException(text.Length != 0
                ? "A char literal can not contain more than one character."
                : "A char literal can not be empty.");
        return text.ToString();
    }

    void ReadEscapeSequence(StringBuilder text)
    {
        NextChar();
        var c = CurrentChar();
        NextChar();
        // The escape letter is consumed before the switch, so the hex readers start at the first
        // digit.
        switch (c)
        {
            case '"':
            case '\'':
            case '\\':
                text.Append(c);
                return;
            case 'U':
                ReadUtf32Escape(text);
                return;
            case '0':
                text.Append('\0');
                return;
            case 'a':
                text.Append('\a');
                return;
            case 'b':
                text.Append('\b');
                return;
            case 'f':
                text.Append('\f');
                return;
            case 'n':
                text.Append('\n');
                return;
            case 'r':
                text.Append('\r');
                return;
            case 't':
                text.Append('\t');
                return;
            case 'u':
                ReadHexEscape(text, true);
                return;
            case 'v':
                text.Append('\v');
                return;
            case 'x':
                ReadHexEscape(text, false);
                return;
            default:
                throw new ExpressionException(string.Format("Escape character sequence '\\{0}' is not valid.", c));
        }
    }

    void ReadHexEscape(StringBuilder text, bool exactLength)
    {
        var value = ReadHexNumber(4, exactLength);
        text.Append((char)value);
    }

    /// <summary>
    /// \U needs exactly eight hex digits and must not exceed 0x10FFFF, the highest Unicode code
    /// point; the value is then converted by CodePointConverter.
    /// </summary>
    void ReadUtf32Escape(StringBuilder text)
    {
        var value = ReadHexNumber(8, true);
        if (value > 0x10FFFF)
            throw new ExpressionException(string.Format("'U+{0}' is not a valid UTF-32 code point.",
                NumberParser.ToHexString(value)));
        text.Append(CodePointConverter.ConvertFromUtf32((int)value));
    }

    /// <summary>
    /// Accumulates up to maxDigits hex digits, most significant first: for "41" the value goes 0 to
    /// 4 to 65. When exactLength is false it stops at the first non-hex character, but at least one
    /// digit is always required.
    /// </summary>
    long ReadHexNumber(int maxDigits, bool exactLength)
    {
        long value = 0;
        for (var i = 0; i < maxDigits; i++)
        {
            if (!CharacterClassifier.IsHexDigit(CurrentChar()))
            {
                // A first non-digit is an error even for variable-length escapes, so "\x" with no
                // digit fails.
                if (exactLength || i == 0)
                    throw new ExpressionException(string.Format("'{0}' is not a valid hexadecimal digit.",
                        CurrentChar()));
                break;
            }
            // Shifting by 4 bits appends one hex digit; eight digits at most fit easily in a long.
            value = (value << 4) + CharacterClassifier.GetHexValue(CurrentChar());
            NextChar();
        }
        return value;
    }

    /// <summary>
    /// Line-break characters that may not appear inside a regular string or char literal: line
    /// feed, carriage return, next line, line separator and paragraph separator.
    /// </summary>
    static bool IsNewLine(char c)
    {
        switch (c)
        {
            case '\n':
            case '\r':
            case '\u0085':
            case '\u2028':
            case '\u2029':
                return true;
            default:
                return false;
        }
    }

    bool TryReadVerbatimString()
    {
        if (CurrentChar() != '@')
            return false;
        NextChar();
        // Checked here so that a lone "@" gives a clear message instead of falling through to the
        // identifier rules.
        if (CurrentChar() != '"')
            throw new ExpressionException("Double quotes are expected.");
        var text = ReadVerbatimString();
        SetToken(TokenKind.StringLiteral, text);
        return true;
    }

    /// <summary>
    /// Reads a verbatim string after its opening quote: backslashes are literal, line breaks are
    /// allowed, and a doubled quote stands for one quote, so @"a""b" gives a"b.
    /// </summary>
    string ReadVerbatimString()
    {
        NextChar();
        var text = new StringBuilder();
        while (true)
        {
            // The first quote is consumed here; if the next character is also a quote, that second
            // quote is appended as content, otherwise the string ends.
            if (CurrentChar() == '"')
            {
                NextChar();
                if (CurrentChar() != '"')
                    break;
            }
            AppendCurrent(text);
        }
        return text.ToString();
    }

    /// <summary>
    /// Identifiers start with a letter or underscore and continue with letters, digits, "_", "#",
    /// "$" or "@", so "a$b" and "x#1" are single identifiers.
    /// </summary>
    bool TryReadIdentifier()
    {
        if (CurrentChar() != '_' && !IsCurrentLetter())
            return false;
        var text = new StringBuilder();
        do
        {
            AppendCurrent(text);
        } while (IsIdentifierPart());
        SetToken(TokenKind.Identifier, text.ToString());
        return true;
    }

    /// <summary>
    /// "#", "$" and "@" are accepted only after the first character, since the first character is
    /// checked separately in TryReadIdentifier.
    /// </summary>
    bool IsIdentifierPart()
    {
        switch (CurrentChar())
        {
            case '#':
            case '$':
            case '@':
            case '_':
                return true;
            default:
                return CharacterClassifier.IsDigit(CurrentChar()) || IsCurrentLetter();
        }
    }

    /// <summary>
    /// The end token's text is the end character, which EnsureEndOfExpression also accepts.
    /// </summary>
    bool TryReadEnd()
    {
        if (CurrentChar() != EndChar())
            return false;
        SetToken(TokenKind.End, EndChar());
        return true;
    }

    /// <summary>
    /// Appends the current character and moves on, the basic step for building token text.
    /// </summary>
    void AppendCurrent(StringBuilder text)
    {
        text.Append(CurrentChar());
        NextChar();
    }

    /// <summary>
    /// Checks the current token without consuming it; callers call NextToken themselves once the
    /// check passes.
    /// </summary>
    void ValidateToken(TokenKind kind, string message)
    {
        if (tokenKind != kind)
            throw new ExpressionException(message);
    }

    /// <summary>
    /// The reserved words in this grammar are new, true, false, null and in; ParseIdentifier
    /// rejects "in" when it shows up as an operand.
    /// </summary>
    protected override bool IsKeyword(string word)
    {
        switch (word)
        {
            case "new":
            case "true":
            case "false":
            case "null":
            case "in":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// An immutable kind and text pair, used both for tokens returned by ReadNumber and for tokens
    /// held in lookahead and replay queues.
    /// </summary>
    sealed class Token
    {
        readonly TokenKind kind;
        readonly string text;

        /// <summary>
        /// Takes the text from a builder that is still being filled, so later appends to it do not
        /// change the token.
        /// </summary>
        internal Token(TokenKind kind, StringBuilder text)
            : this(kind, text.ToString())
        {
        }

        internal Token(TokenKind kind, string text)
        {
            this.kind = kind;
            this.text = text;
        }

        internal TokenKind GetKind()
        {
            return kind;
        }

        internal string GetText()
        {
            return text;
        }
    }
}
