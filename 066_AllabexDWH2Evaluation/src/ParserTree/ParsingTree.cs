/*
 * Turns an expression string into a tree of ParseNode objects and then uses that tree in three
 * ways. CreateTree lexes the whole text with Split, then descends recursively from ParseExpression
 * with one method per precedence level, sharing _index as the cursor into the lexeme list; every
 * node passes through Add so it knows its tree. CompileTree type-checks the root and records
 * success, which TranslateTree checks before rendering. CalculateTree fills the AttributeNodes
 * with the caller's values and asks the root for its value. TranslateTree fills them from a value
 * provider and asks the root for SQL text under the Syntax and Mode it stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Utils;

namespace Allabex.DWH2.Evaluation.ParserTree
{
    /// <summary>
    /// The parser of a system expression: splits the text into lexemes and builds the node tree
    /// (operators by their priority, functions, CASE, constants, argument references {key} and
    /// system constants #Name), then compiles, calculates and translates it from the root.
    /// </summary>
    public class ParsingTree
    {
        /// <summary>
        /// Never null: a null expression becomes empty, which CreateTree turns into a null Root.
        /// </summary>
        private readonly string _expression;
        /// <summary>
        /// Candidates for {key} references, matched by Key; the first match wins.
        /// </summary>
        private readonly List<IEvalArgument> _arguments;
        /// <summary>
        /// Every node created through Add, in creation order.
        /// </summary>
        private readonly List<ParseNode> _nodes = new List<ParseNode>();
        /// <summary>
        /// Together with _index this is the parser's cursor: Peek reads _lexemes[_index], and each
        /// consumed lexeme advances _index.
        /// </summary>
        private List<Lexeme> _lexemes;
        private int _index;
        /// <summary>
        /// The last parse failure, which CompileTree reports instead of compiling.
        /// </summary>
        private Exception _parseException;
        /// <summary>
        /// Set only by a successful CompileTree; TranslateTree compiles first while it is false.
        /// </summary>
        private bool _compiled;
        /// <summary>
        /// The values from the last CalculateTree call, searched by FindSystemArgumentValue when
        /// ConstantProvider asks for a system argument.
        /// </summary>
        private Dictionary<IEvalArgument, IEvalArgumentValue> _argumentValues;

        public ParsingTree(string expression, List<IEvalArgument> arguments)
        {
            _expression = expression ?? string.Empty;
            _arguments = arguments ?? new List<IEvalArgument>();
            AttributeNodes = new List<AttributeNode>();
            // The provider resolves #Name constants during parsing and calls back into this tree
            // for the values of system arguments.
            ConstantProvider = new ConstantProvider(this);
            ConstantProvider.FindSystemArgumentValue += FindSystemArgumentValue;
        }

        public ParsingTree(string expression) : this(expression, null)
        {
        }

        public EvalExpression EvalExpression { get; set; }

        public ParseNode Root { get; private set; }

        public bool IsServerExpression { get; set; }

        public bool ContainsAggregates { get; set; }

        public List<AttributeNode> AttributeNodes { get; private set; }

        public ExpressionSyntax Syntax { get; private set; }

        public ExpressionMode Mode { get; private set; }

        internal ConstantProvider ConstantProvider { get; private set; }

        #region Building
        /// <summary>
        /// Parses the expression into the tree; a parse error is thrown and kept for CompileTree.
        /// </summary>
        public void CreateTree()
        {
            try
            {
                _lexemes = Split(_expression);
                _index = 0;
                // Empty or whitespace-only text gives no lexemes and so a null Root without an
                // error; CompileTree later reports it as empty.
                Root = _lexemes.Count == 0 ? null : ParseExpression();
                // The grammar stops at the first lexeme it cannot continue with, so anything left
                // over, as in "1 2", is rejected here rather than silently dropped.
                if (Root != null && _index < _lexemes.Count)
                    throw Error(_lexemes[_index], "Неожиданная лексема \"{0}\"", _lexemes[_index].Text);
            }
            catch (Exception e)
            {
                // On failure the partial tree is dropped and the error kept, so a later
                // CompileTree returns that error.
                Root = null;
                _parseException = e;
                throw;
            }
        }

        private ParseNode ParseExpression()
        {
            return ParseBinary(0);
        }

        /// <summary>
        /// Precedence from loosest to tightest: ParseBinary(index) handles one slot and takes its
        /// operands from index + 1, so "a OR b AND c" becomes OR(a, AND(b, c)). The null slot marks
        /// where prefix NOT is handled; unary minus sits below every slot.
        /// </summary>
        private static readonly string[][] BinaryLevels =
        {
            new[] { "OR" },
            new[] { "AND" },
            null, // NOT
            new[] { "=", "<>", "<", ">", "<=", ">=", "LIKE", "IN" },
            new[] { "+", "-" },
            new[] { "*", "/", "%" },
        };

        private ParseNode ParseBinary(int level)
        {
            if (level == BinaryLevels.Length)
                return ParseUnary();
            // Prefix NOT recurses at its own level, so "NOT NOT a" nests, and its operand may be a
            // comparison: "NOT a = b" parses as NOT(a = b). NOT keeps its operand only as the left
            // child.
            if (BinaryLevels[level] == null)
            {
                var not = Peek();
                if (not != null && not.Type == LexemeType.OPERATOR && not.Text == "NOT")
                {
                    _index++;
                    var node = Add(new OperatorNode("NOT", LexemeType.OPERATOR, not.Position));
                    node.LeftChildNode = ParseBinary(level);
                    return node;
                }
                return ParseBinary(level + 1);
            }

            var left = ParseBinary(level + 1);
            // Operators of one level fold to the left: "8 - 3 - 2" builds (8 - 3) - 2 = 3, not 8 -
            // (3 - 2) = 7.
            while (true)
            {
                var lexeme = Peek();
                if (lexeme == null || lexeme.Type != LexemeType.OPERATOR || !BinaryLevels[level].Contains(lexeme.Text))
                    return left;
                _index++;
                var node = Add(new OperatorNode(lexeme.Text, LexemeType.OPERATOR, lexeme.Position));
                node.LeftChildNode = left;
                // IN takes a parenthesised list instead of a right operand: "x IN (1, 2)" puts a
                // List function node on the right, whose child is the comma chain of 1 and 2.
                if (lexeme.Text == "IN")
                {
                    // the items go to the system function List, so one item is a list too
                    var list = Add(new FunctionNode("List", LexemeType.FUNCTION, lexeme.Position));
                    Expect(LexemeType.OPEN_PARENTHESIS, "(");
                    list.LeftChildNode = ParseList();
                    Expect(LexemeType.CLOSING_PARENTHESIS, ")");
                    node.RightChildNode = list;
                }
                else
                {
                    node.RightChildNode = ParseBinary(level + 1);
                }
                left = node;
            }
        }

        private ParseNode ParseUnary()
        {
            var lexeme = Peek();
            // Unary minus binds tighter than every binary operator and recurses, so "-2 * 3" is
            // (-2) * 3 and "--x" negates a negation. Its node text "(-)" differs from the binary
            // "-".
            if (lexeme != null && lexeme.Type == LexemeType.OPERATOR && lexeme.Text == "-")
            {
                _index++;
                var node = Add(new OperatorNode("(-)", LexemeType.OPERATOR, lexeme.Position));
                node.LeftChildNode = ParseUnary();
                return node;
            }
            return ParsePrimary();
        }

        /// <summary>
        /// A list of expressions separated by commas: the commas chain leftward, (a,b),c.
        /// </summary>
        private ParseNode ParseList()
        {
            // Each item is a full expression, so "a, b + 1, c" gives ,( ,(a, +(b, 1)), c ). A
            // single item is returned as is, without a comma node.
            var left = ParseExpression();
            while (Peek() != null && Peek().Type == LexemeType.COMMA)
            {
                var comma = _lexemes[_index++];
                var node = Add(new OperatorNode(",", LexemeType.COMMA, comma.Position));
                node.LeftChildNode = left;
                node.RightChildNode = ParseExpression();
                left = node;
            }
            return left;
        }

        private ParseNode ParsePrimary()
        {
            var lexeme = Peek();
            // Running out of lexemes where an operand is needed, as after a trailing "+", reports
            // the error at the end of the text.
            if (lexeme == null)
                throw Error(null, "Неожиданный конец выражения");
            _index++;
            switch (lexeme.Type)
            {
                // Number text is kept as written and typed double; boolean text is lower-cased so
                // TRUE and true give the same constant; string text still carries its quotes.
                case LexemeType.NUMBER:
                    return Add(new ConstantNode(lexeme.Text, LexemeType.NUMBER, lexeme.Position) { ValueType = typeof(double) });
                case LexemeType.BOOLEAN_CONST:
                    return Add(new ConstantNode(lexeme.Text.ToLowerInvariant(), LexemeType.BOOLEAN_CONST, lexeme.Position) { ValueType = typeof(bool) });
                case LexemeType.STRING:
                    return Add(new ConstantNode(lexeme.Text, LexemeType.STRING, lexeme.Position));
                case LexemeType.ATTRIBUTE:
                {
                    // The lexeme includes its braces, so "{sum}" looks up the argument with Key
                    // "sum". The node takes that argument's display type and is recorded in
                    // AttributeNodes so that calculation and translation can assign its value.
                    var key = lexeme.Text.Substring(1, lexeme.Text.Length - 2);
                    var argument = _arguments.FirstOrDefault(x => x.Key == key);
                    if (argument == null)
                        throw Error(lexeme, "Неизвестный аргумент \"{0}\"", lexeme.Text);
                    var node = Add(new AttributeNode(lexeme.Text, LexemeType.ATTRIBUTE, lexeme.Position) { Argument = argument });
                    node.ValueType = argument.Type.DisplayType;
                    AttributeNodes.Add(node);
                    return node;
                }
                case LexemeType.CONSTANT_ATTRIBUTE:
                {
                    IEvalArgument argument;
                    // The lookup key is the full lexeme text, including its '#'.
                    if (!ConstantProvider.ConstantsDictionary.TryGetValue(lexeme.Text, out argument))
                        throw Error(lexeme, "Неизвестная константа \"{0}\"", lexeme.Text);
                    return Add(new ConstantAttributeNode(lexeme.Text, LexemeType.CONSTANT_ATTRIBUTE, lexeme.Position, argument));
                }
                // The lexer makes a FUNCTION lexeme only for a name whose next non-blank character
                // is '(', so this Expect meets that parenthesis. "f()" gives a node without
                // children; otherwise the arguments hang as one comma chain in the left child.
                case LexemeType.FUNCTION:
                {
                    var node = Add(new FunctionNode(lexeme.Text, LexemeType.FUNCTION, lexeme.Position));
                    Expect(LexemeType.OPEN_PARENTHESIS, "(");
                    if (Peek() != null && Peek().Type == LexemeType.CLOSING_PARENTHESIS)
                    {
                        _index++;
                        return node;
                    }
                    node.LeftChildNode = ParseList();
                    Expect(LexemeType.CLOSING_PARENTHESIS, ")");
                    return node;
                }
                case LexemeType.OPEN_PARENTHESIS:
                {
                    // Parentheses create no node of their own; they only change the shape of the
                    // tree.
                    var node = ParseExpression();
                    Expect(LexemeType.CLOSING_PARENTHESIS, ")");
                    return node;
                }
                case LexemeType.CASE:
                    return ParseCase(lexeme);
            }
            // Lexemes that cannot start an operand end up here: ")", ",", any operator other than
            // a leading "-" or NOT, or a keyword other than CASE.
            throw Error(lexeme, "Неожиданная лексема \"{0}\"", lexeme.Text);
        }

        /// <summary>
        /// CASE [argument] WHEN key THEN value ... [ELSE value] END.
        /// </summary>
        private ParseNode ParseCase(Lexeme caseLexeme)
        {
            var node = Add(new CaseNode(caseLexeme.Text, LexemeType.CASE, caseLexeme.Position));
            // Anything other than WHEN right after CASE is parsed as the argument expression of
            // the simple form; when WHEN follows directly, there is no argument.
            if (Peek() != null && Peek().Type != LexemeType.WHEN)
                node.Argument = ParseExpression();
            while (Peek() != null && Peek().Type == LexemeType.WHEN)
            {
                _index++;
                var key = ParseExpression();
                Expect(LexemeType.THEN, "THEN");
                var value = ParseExpression();
                key.Parent = node;
                value.Parent = node;
                node.Branches.Add(key, value);
            }
            // If no WHEN follows CASE and its optional argument, including at the end of the text,
            // the parse fails here before ELSE and END are checked.
            if (node.Branches.Count == 0)
                throw Error(caseLexeme, "Оператор CASE без ветвей WHEN");
            if (Peek() != null && Peek().Type == LexemeType.ELSE)
            {
                _index++;
                node.ElseNode = ParseExpression();
                node.ElseNode.Parent = node;
            }
            // END is required even after ELSE; without it the parse fails at this point.
            Expect(LexemeType.END, "END");
            return node;
        }

        private T Add<T>(T node) where T : ParseNode
        {
            // The back-reference gives every node access to this tree's state, such as Syntax,
            // Mode and ConstantProvider.
            node.Tree = this;
            _nodes.Add(node);
            return node;
        }

        private Lexeme Peek()
        {
            // Null marks the end of input; callers check for it instead of reading past the list.
            return _index < _lexemes.Count ? _lexemes[_index] : null;
        }

        private void Expect(LexemeType type, string text)
        {
            var lexeme = Peek();
            if (lexeme == null || lexeme.Type != type)
                throw Error(lexeme, "Ожидалось \"{0}\"", text);
            _index++;
        }

        private Exception Error(Lexeme lexeme, string messageFormat, params object[] args)
        {
            // Without a lexeme, the error points one character wide at the end of the expression.
            var position = lexeme?.Position ?? _expression.Length;
            return new ExpressionException(position, lexeme?.Text.Length ?? 1, _expression, messageFormat, args);
        }
        #endregion

        #region Lexer
        /// <summary>
        /// One token: its kind, its text (word operators and keywords upper-cased) and the index of
        /// its first character in the expression, which errors report.
        /// </summary>
        private sealed class Lexeme
        {
            public Lexeme(LexemeType type, string text, int position)
            {
                Type = type; Text = text; Position = position;
            }

            public LexemeType Type { get; }
            public string Text { get; }
            public int Position { get; }
        }

        /// <summary>
        /// Words lexed as operators in any letter case; they are stored upper-cased so ParseBinary
        /// can compare their text directly.
        /// </summary>
        private static readonly string[] WordOperators = { "AND", "OR", "NOT", "LIKE", "IN" };

        private List<Lexeme> Split(string text)
        {
            var result = new List<Lexeme>();
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i];
                var start = i;
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (c == '\'')
                {
                    // '' inside a string stands for one quote
                    i++;
                    // The scan stops at a quote not followed by another quote and skips a doubled
                    // quote as a pair. Traced on 'it''s', it passes the pair and stops at the last
                    // quote, so the lexeme text is 'it's' with the outer quotes kept.
                    while (i < text.Length && !(text[i] == '\'' && (i + 1 >= text.Length || text[i + 1] != '\'')))
                        i += text[i] == '\'' ? 2 : 1;
                    if (i >= text.Length)
                        throw new ExpressionException(start, text.Length - start, text, "Не закрыта строка");
                    i++;
                    result.Add(new Lexeme(LexemeType.STRING, "'" + text.Substring(start + 1, i - start - 2).Replace("''", "'") + "'", start));
                }
                else if (char.IsDigit(c))
                {
                    // Digits with at most one dot; the IndexOf checks the part read so far. For
                    // "1.5.2" the lexeme is "1.5", and the next '.' then fails as an invalid
                    // character.
                    while (i < text.Length && (char.IsDigit(text[i]) || (text[i] == '.' && text.IndexOf('.', start, i - start) < 0)))
                        i++;
                    result.Add(new Lexeme(LexemeType.NUMBER, text.Substring(start, i - start), start));
                }
                else if (c == '{')
                {
                    // The reference runs to the first '}', so its key may contain spaces but not a
                    // nested '}'; the lexeme keeps both braces.
                    i = text.IndexOf('}', start);
                    if (i < 0)
                        throw new ExpressionException(start, text.Length - start, text, "Не закрыта ссылка на аргумент");
                    i++;
                    result.Add(new Lexeme(LexemeType.ATTRIBUTE, text.Substring(start, i - start), start));
                }
                else if (c == '#')
                {
                    i++;
                    // A system constant name may contain dots and underscores; the lexeme keeps
                    // its '#'.
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'))
                        i++;
                    result.Add(new Lexeme(LexemeType.CONSTANT_ATTRIBUTE, text.Substring(start, i - start), start));
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                        i++;
                    var word = text.Substring(start, i - start);
                    var upper = word.ToUpper(CultureInfo.InvariantCulture);
                    LexemeType type;
                    // Checks run in order: operator words, then TRUE/FALSE, then keywords whose
                    // LexemeType lies between CASE and END, which relies on that enum range being
                    // contiguous. Any other word must be a function call.
                    if (WordOperators.Contains(upper))
                        result.Add(new Lexeme(LexemeType.OPERATOR, upper, start));
                    else if (upper == "TRUE" || upper == "FALSE")
                        result.Add(new Lexeme(LexemeType.BOOLEAN_CONST, word, start));
                    else if (Enum.TryParse(upper, out type) && type >= LexemeType.CASE && type <= LexemeType.END)
                        result.Add(new Lexeme(type, upper, start));
                    else
                    {
                        // A bare name is accepted only if the next non-blank character is '(':
                        // "abc" alone fails here, while "abc (1)" becomes a function named abc.
                        // Values are referenced with braces instead.
                        var next = i;
                        while (next < text.Length && char.IsWhiteSpace(text[next]))
                            next++;
                        if (next >= text.Length || text[next] != '(')
                            throw new ExpressionException(start, word.Length, text, "Неизвестное имя \"{0}\"", word);
                        result.Add(new Lexeme(LexemeType.FUNCTION, word, start));
                    }
                }
                else if (c == '(')
                {
                    i++;
                    result.Add(new Lexeme(LexemeType.OPEN_PARENTHESIS, "(", start));
                }
                else if (c == ')')
                {
                    i++;
                    result.Add(new Lexeme(LexemeType.CLOSING_PARENTHESIS, ")", start));
                }
                else if (c == ',')
                {
                    i++;
                    result.Add(new Lexeme(LexemeType.COMMA, ",", start));
                }
                else if (c == '<' || c == '>')
                {
                    i++;
                    // The two-character forms are <=, >= and <>; "><" stays as two separate
                    // operators.
                    if (i < text.Length && (text[i] == '=' || (c == '<' && text[i] == '>')))
                        i++;
                    result.Add(new Lexeme(LexemeType.OPERATOR, text.Substring(start, i - start), start));
                }
                else if ("+-*/%=".IndexOf(c) >= 0)
                {
                    i++;
                    result.Add(new Lexeme(LexemeType.OPERATOR, c.ToString(), start));
                }
                else
                {
                    // Any other character, such as a lone '.', ';' or '!', stops lexing with a
                    // one-character span.
                    throw new ExpressionException(start, 1, text, "Недопустимый символ \"{0}\"", c);
                }
            }
            return result;
        }
        #endregion

        #region Compile, calculate, translate
        /// <summary>
        /// Type-checks the tree; false with the error when the expression did not parse or does not compile.
        /// </summary>
        public bool CompileTree(out EvaluationException ex)
        {
            ex = null;
            // A stored parse failure is returned as is if it is already an EvaluationException,
            // otherwise wrapped; the tree is not compiled then.
            if (_parseException != null)
            {
                ex = _parseException as EvaluationException ?? new EvaluationException(_parseException, _parseException.Message);
                return false;
            }
            // A null Root without a parse error means the text had no lexemes.
            if (Root == null)
            {
                ex = new EvaluationException("Выражение пусто");
                return false;
            }
            try
            {
                Root.CompileNode();
                // Only a successful compile sets the flag, so a failing tree is compiled again on
                // every TranslateTree call.
                _compiled = true;
                return true;
            }
            catch (Exception e)
            {
                ex = e as EvaluationException ?? new EvaluationException(e, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets the arguments' values and computes the tree; null with the error when it fails.
        /// </summary>
        public object CalculateTree(Dictionary<IEvalArgument, IEvalArgumentValue> argumentValues, out Exception exception)
        {
            exception = null;
            // Mode is reset to Default so the nodes do not see the mode left by an earlier
            // TranslateTree.
            Mode = ExpressionMode.Default;
            // Kept for FindSystemArgumentValue, which ConstantProvider can call through its
            // FindSystemArgumentValue event.
            _argumentValues = argumentValues;
            foreach (var node in AttributeNodes)
            {
                IEvalArgumentValue value = null;
                // The lookup tries the argument object first, then its Key, so a different
                // instance with the same key still supplies the value. When neither matches, the
                // default pair gives null; a null dictionary leaves every attribute null.
                if (argumentValues != null && !argumentValues.TryGetValue(node.Argument, out value))
                    value = argumentValues.FirstOrDefault(x => x.Key.Key == node.Argument.Key).Value;
                // Reset because TranslateTree sets Translated in Calculation mode.
                node.Translated = false;
                node.Value = value?.Value;
            }
            try
            {
                if (Root.CalculateNode())
                    return Root.Value;
                // A false result without an exception carries the root's message, or a general one
                // when the root has none.
                exception = new EvaluationException(string.IsNullOrEmpty(Root.ErrorMsg) ? "Не удалось вычислить выражение" : Root.ErrorMsg);
                return null;
            }
            catch (Exception e)
            {
                exception = e;
                return null;
            }
        }

        /// <summary>
        /// A system argument (calculation date, period, blocked status) takes the value the host passed with the arguments' values.
        /// </summary>
        private bool FindSystemArgumentValue(IEvalArgument argument, out object value)
        {
            // Only an exact key match counts. True means the host passed the argument even if its
            // value is null; before any CalculateTree call the answer is false with a null value.
            IEvalArgumentValue found = null;
            var provided = _argumentValues != null && _argumentValues.TryGetValue(argument, out found);
            value = found?.Value;
            return provided;
        }

        /// <summary>
        /// Renders the tree as SQL of the syntax; the provider gives the arguments' values (in
        /// calculation mode: their column expressions).
        /// </summary>
        public string TranslateTree(ExpressionSyntax syntax, ExpressionMode mode = ExpressionMode.Default, ISimpleValueProvider valueProvider = null)
        {
            // Syntax and Mode are stored before the empty check, so they are set even for an empty
            // tree.
            Syntax = syntax;
            Mode = mode;
            if (Root == null)
                return string.Empty;
            // Here a compile error is thrown rather than returned.
            if (!_compiled)
            {
                EvaluationException ex;
                if (!CompileTree(out ex))
                    throw ex;
            }
            foreach (var node in AttributeNodes)
            {
                // Without a provider, each attribute keeps the value left by the last
                // CalculateTree call or provider.
                if (valueProvider != null)
                    node.Value = valueProvider.GetValue(node.Argument.Key);
                // Set on every call, true only in Calculation mode, so a flag left by an earlier
                // call never carries over.
                node.Translated = mode == ExpressionMode.Calculation;
            }
            return Root.Translate();
        }
        #endregion
    }
}
