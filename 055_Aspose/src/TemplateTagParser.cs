/*
 * Splits a character stream, read through method_24(), into template tags written between "<<" and
 * ">>", and turns each tag into calls on the base class's method_N members. Run moves to the first
 * character and then loops. Each TryReadToken call skips plain text until a tag start, and
 * ParseTag dispatches on the first token inside the tag: a tag name, a "/" closing tag or a "["
 * expression tag. Each tag parser pulls further tokens, checks where the tag sits, and calls
 * CompleteTag with the start and end markers the tokenizer recorded. The current token lives in
 * tokenKind/tokenText, and isInsideTag switches the tokenizer between scanning text and scanning
 * tag syntax. tagName feeds error messages through DecorateErrorMessage, and every cursor move may
 * flush a pending chart.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class TemplateTagParser : Class1213
{
    /// <summary>
    /// Kind of the most recent token; SetToken writes it together with tokenText, and the parse
    /// methods inspect it after each read.
    /// </summary>
    private TokenKind tokenKind;
    private string tokenText;
    /// <summary>
    /// Name of the tag being parsed, used only for error messages. It is "[]" for expression tags,
    /// "/" for a closing tag whose name is not read yet, and null between tags.
    /// </summary>
    private string tagName;
    /// <summary>
    /// Marker returned by imethod_2 at the '&lt;' of the last "&lt;&lt;". It is assigned even when
    /// that "&lt;&lt;" had no marker and was read as plain text.
    /// </summary>
    private Interface231 tagStartMarker;
    private Interface231 tagEndMarker;
    /// <summary>
    /// Set once the underlying cursor reports no more input. After that, MoveNextCore returns false
    /// without touching the cursor again.
    /// </summary>
    private bool isAtEnd;
    /// <summary>
    /// True between a "&lt;&lt;" and a "&gt;&gt;" that both have markers. It decides whether
    /// TryReadToken skips text or reads tag tokens, and whether 0xFFFF characters are rejected.
    /// </summary>
    private bool isInsideTag;
    /// <summary>
    /// imethod_12 value captured when a chart foreach is parsed. FlushChartIfNeeded flushes once
    /// the cursor's value no longer matches it.
    /// </summary>
    private object currentChart;

    protected override void Run()
    {
        // Positions the cursor on the first character; on empty input nothing is parsed.
        if (!this.MoveNext())
            return;
        // Outside a tag, TryReadToken returns true only after a marked "<<", so each pass parses
        // exactly one tag.
        while (this.TryReadToken())
            this.ParseTag();
    }

    private void ParseTag()
    {
        // Reads the first token after "<<", which selects the kind of tag.
        this.ReadRequiredToken();
        switch (this.tokenKind)
        {
            case TokenKind.Name:
                this.ParseNamedTag();
                break;
            case TokenKind.ClosingTagStart:
                this.ParseClosingTag();
                break;
            case TokenKind.ExpressionStart:
                this.ParseExpressionTag();
                break;
            default:
                throw this.CreateUnexpectedTokenException();
        }

        // Reached only when the tag parses without error, so a thrown exception leaves tagName set
        // and DecorateErrorMessage can name the failing tag.
        this.tagName = null;
        this.tagStartMarker = null;
        this.tagEndMarker = null;
    }

    private void ParseExpressionTag()
    {
        // "[]" makes DescribeTag report this tag as "Expression tag".
        this.tagName = "[]";
        // Parses the expression after the '[' token; the token following it is read next.
        IParsedExpression expressionNode = this.method_0();
        TemplateTagParser.NumberingOptions options = new TemplateTagParser.NumberingOptions(this);
        bool enable = false;
        // Accepts up to two ':' switches before an optional "-html", for example
        // <<[value]:"0.00":upper>>. ParseFormatSwitch leaves the token after its switch in
        // tokenKind, so the second check sees it.
        this.ReadRequiredToken();
        if (this.tokenKind == TokenKind.ExpressionSeparator)
        {
            this.ParseFormatSwitch(options);
            if (this.tokenKind == TokenKind.ExpressionSeparator)
                this.ParseFormatSwitch(options);
        }

        if (this.tokenKind == TokenKind.AttributeName)
        {
            this.ReadRequiredToken();
            // Only "-html" is accepted here; any other attribute name raises an unexpected-token
            // error.
            this.ExpectName("html");
            // imethod_5 and imethod_6 are the contexts ParseDocTag names chart title and chart
            // series name; in either one the switch is rejected.
            if (!this.method_24().imethod_5() && !this.method_24().imethod_6())
            {
                enable = true;
                this.ReadRequiredToken();
            }
            else
                throw new Exception9(string.Format("Switch '{0}' can not be used within a chart.", (object) this.tokenText));
        }

        this.ExpectToken(TokenKind.TagEnd);
        // The same point is passed as both start and end because an expression tag spans one
        // position.
        object point = this.CompleteTag(Enum159.InlinePoint);
        this.method_3(point, point, expressionNode, options.GetText(), options.GetNumberingStyle(),
            options.GetCaseStyle(), enable);
    }

    private void ParseFormatSwitch(TemplateTagParser.NumberingOptions options)
    {
        // Reads the token after ':'. A string literal becomes the format text, and a name is
        // matched first as a case style and then as a numbering style, so "upper" is always a case
        // style.
        this.ReadRequiredToken();
        switch (this.tokenKind)
        {
            case TokenKind.StringLiteral:
                options.SetText(this.tokenText);
                break;
            case TokenKind.Name:
                Enum278 caseStyle = TemplateTagParser.ParseCaseStyle(this.tokenText);
                if (caseStyle != Enum278.None)
                {
                    options.SetCaseStyle(caseStyle);
                    break;
                }

                Enum310 numberingStyle = TemplateTagParser.ParseNumberingStyle(this.tokenText);
                if (numberingStyle != Enum310.None)
                {
                    options.SetNumberingStyle(numberingStyle);

                    break;
                }

                // A name that is neither a case style nor a numbering style, e.g. ":bold", is
                // rejected as "Token 'bold' is unexpected."
                throw this.CreateUnexpectedTokenException();
            default:
                throw this.CreateUnexpectedTokenException();
        }

        // Advances past the switch so the caller can test for another ':', "-" or ">>".
        this.ReadRequiredToken();
    }

    private static Enum310 ParseNumberingStyle(string value)
    {
        // Matching is case-sensitive. An unknown value yields None, which ParseFormatSwitch treats
        // as an error.
        switch (value)
        {
            case "arabic":
                return Enum310.Arabic;
            case "alphabetic":
                return Enum310.Alphabetic;
            case "roman":
                return Enum310.Roman;
            case "ordinal":
                return Enum310.Ordinal;
            case "ordinalText":
                return Enum310.OrdinalText;
            case "cardinal":
                return Enum310.Cardinal;
            case "hex":
                return Enum310.Hex;
            case "arabicDash":
                return Enum310.ArabicDash;
            default:
                return Enum310.None;
        }
    }

    private static Enum278 ParseCaseStyle(string value)
    {
        string index = value;
        // A null value also maps to None.
        if (index != null)
        {
            switch (index)
            {
                case "caps":
                    return Enum278.Caps;
                case "firstCap":
                    return Enum278.FirstCap;
                case "lower":
                    return Enum278.Lower;
                case "upper":
                    return Enum278.Upper;
                default:
                    return Enum278.None;
            }
        }

        return Enum278.None;
    }

    private void ParseNamedTag()
    {
        // Set before dispatch so that errors raised inside the tag are prefixed with "Tag 'name'".
        this.tagName = this.tokenText;
        // Names match case-sensitively, so "ForEach" falls to the default and is reported as an
        // unexpected token.
        switch (this.tagName)
        {
            case "foreach":
                this.ParseForeachTag();
                break;
            case "if":
                this.ParseIfTag();
                break;
            case "elseif":
                this.ParseElseIfTag();
                break;
            case "else":
                this.ParseElseTag();
                break;
            case "image":
                this.ParseImageTag();
                break;
            case "barcode":
                this.ParseBarcodeTag();
                break;
            case "doc":
                this.ParseDocTag();
                break;
            case "x":
                this.ParseXTag();
                break;
            case "y":
                this.ParseYTag();
                break;
            case "size":
                this.ParseSizeTag();
                break;
            case "next":
                this.ParseNextTag();
                break;
            default:
                throw this.CreateUnexpectedTokenException();
        }
    }

    private void ParseForeachTag()
    {
        // Syntax is <<foreach [expr]>>; method_1 parses the sequence expression.
        this.ReadExpectedToken(TokenKind.ExpressionStart);
        IRenderContext table = this.method_1();
        this.ReadExpectedToken(TokenKind.TagEnd);
        // Inside the context ParseDocTag calls a chart title, the loop becomes a chart series
        // point instead of a document block. ChartSeriesPoint is not registered by CompleteTag.
        if (this.method_24().imethod_5())
        {
            object executionInfo = this.CompleteTag(Enum159.ChartSeriesPoint);
            this.method_7(executionInfo, executionInfo, table, this.method_24().imethod_9(),
                this.method_24().imethod_10());
            // Remembered so FlushChartIfNeeded can detect when the cursor leaves this chart.
            this.currentChart = this.method_24().imethod_12();
        }
        else
        {
            object executionInfo = this.CompleteTag(Enum159.DocumentBlock);
            this.method_15(executionInfo, table);
        }
    }

    private void ParseIfTag()
    {
        // Syntax is <<if [condition]>>. The block is opened with method_17 before its first branch
        // is added through method_19.
        IParsedExpression conditionNode = this.ParseBracketedExpression();
        object executionInfo = this.CompleteTag(Enum159.DocumentBlock);
        this.method_17(executionInfo);
        this.method_19(executionInfo, conditionNode);
    }

    private void ParseElseIfTag()
    {
        // <<elseif [cond]>> ends the current branch and starts a conditional one.
        IParsedExpression conditionNode = this.ParseBracketedExpression();
        this.AddElseBranch(conditionNode);
    }

    private void ParseElseTag()
    {
        this.ReadExpectedToken(TokenKind.TagEnd);
        // <<else>> starts a branch with a null condition.
        this.AddElseBranch(null);
    }

    private void AddElseBranch(IParsedExpression conditionNode)
    {
        // The boundary's first part goes to method_20, as in the if closing tag. Its second part
        // starts the new branch through method_19, the same call ParseIfTag makes.
        Class4679 boundary = (Class4679) this.CompleteTag(Enum159.DocumentBlockBoundary);
        this.method_20(boundary.method_0());
        this.method_19(boundary.method_1(), conditionNode);
    }

    private void ParseImageTag()
    {
        // Syntax is <<image [expr] -fitWidth>>. At most one size attribute is allowed, after which
        // ">>" must follow.
        this.EnsureInImageContainer();
        this.ReadExpectedToken(TokenKind.ExpressionStart);
        IParsedExpression expressionNode = this.method_0();
        Enum604 sizeMode = Enum604.None;
        this.ReadRequiredToken();
        if (this.tokenKind == TokenKind.AttributeName)
        {
            this.ReadExpectedToken(TokenKind.Name);
            sizeMode = TemplateTagParser.ParseImageSizeMode(this.tokenText);
            // An unknown size name, e.g. "-fitAll", is reported as "Token 'fitAll' is unexpected."
            if (sizeMode == Enum604.None)
                throw this.CreateUnexpectedTokenException();
            this.ReadRequiredToken();
        }

        this.ExpectToken(TokenKind.TagEnd);
        object point = this.CompleteTag(Enum159.ImagePoint);
        this.method_4(point, point, expressionNode, sizeMode);
    }

    private void EnsureInImageContainer()
    {
        // imethod_4 must be true; both the image and barcode tags call this check.
        if (!this.method_24().imethod_4())
            throw new Exception9(string.Format("Tag '{0}' must be located within an image container.",
                (object) this.tagName));
    }

    private static Enum604 ParseImageSizeMode(string value)
    {
        string index = value;
        if (index != null)
        {
            // Case-sensitive match; unknown or null values give None.
            switch (index)
            {
                case "fitHeight":
                    return Enum604.FitHeight;
                case "fitWidth":
                    return Enum604.FitWidth;
                case "fitSize":
                    return Enum604.FitSize;
                default:
                    return Enum604.None;
            }
        }

        return Enum604.None;
    }

    private void ParseBarcodeTag()
    {
        // When method_26() is null, the "barcode" name itself is reported as unexpected, because
        // tokenText still holds it.
        if (this.method_26() == null)
            throw this.CreateUnexpectedTokenException();
        this.EnsureInImageContainer();
        this.ReadExpectedToken(TokenKind.ExpressionStart);
        IParsedExpression expressionNode = this.method_0();
        TemplateTagParser.BarcodeOptions options = new TemplateTagParser.BarcodeOptions(this);
        this.ReadRequiredToken();
        // Reads attributes until ">>", e.g. <<barcode [code] -qr barHeight="20" -noText>>.
        // BarcodeOptions rejects any attribute given twice.
        while (this.tokenKind != TokenKind.TagEnd)
        {
            this.ParseBarcodeAttribute(options);
            this.ReadRequiredToken();
        }

        // A barcode type attribute such as "-qr" is mandatory; barHeight and scale stay NaN when
        // omitted.
        if (options.GetBarcodeType() == Enum450.None)
            throw new Exception9("Barcode type is not specified.");
        // Formatting and layout values are read from the tag's start marker, so the barcode takes
        // its settings from the position of "<<".
        Class323 markerFormat = this.tagStartMarker.imethod_0();
        Class4195 markerLayout = this.tagStartMarker.imethod_1();
        Class3048 barcodeInfo = new Class3048(options.GetBarcodeType(), markerLayout.method_0(), markerLayout.method_2(), options.GetBarHeight(), options.GetScale(), markerFormat.method_6(), markerLayout.method_4(), markerFormat.method_0(), markerFormat.method_2(), markerFormat.method_4(), markerFormat.method_6(), markerFormat.method_8(), options.GetNoText());
        object point = this.CompleteTag(Enum159.ImagePoint);
        // Image points are not registered by CompleteTag, unlike inline points.
        this.method_5(point, point, expressionNode, barcodeInfo);
    }

    private void ParseBarcodeAttribute(TemplateTagParser.BarcodeOptions options)
    {
        switch (this.tokenKind)
        {
            // A bare name must be barHeight or scale followed by ="value"; any other name breaks
            // out to the unexpected-token error.
            case TokenKind.Name:
                string index = this.tokenText;
                if (index == "barHeight")
                {
                    options.SetBarHeight(this.ParsePositiveRealAttribute());
                    return;
                }

                if (index == "scale")
                {
                    options.SetScale(this.ParsePositiveRealAttribute());
                    return;
                }

                break;
            case TokenKind.AttributeName:
                // After '-', a name that is not a barcode type must be "noText", otherwise
                // ExpectName throws.
                this.ReadExpectedToken(TokenKind.Name);
                Enum450 barcodeType = TemplateTagParser.ParseBarcodeType(this.tokenText);
                if (barcodeType == Enum450.None)
                {
                    this.ExpectName("noText");
                    options.SetNoText(true);
                    return;
                }

                options.SetBarcodeType(barcodeType);
                return;
        }

        throw this.CreateUnexpectedTokenException();
    }

    private static Enum450 ParseBarcodeType(string value)
    {
        // Short attribute names map to barcode types case-sensitively, e.g. "code39S" maps to
        // Code39Standard. Anything else yields None, which ParseBarcodeAttribute then checks
        // against "noText".
        switch (value)
        {
            case "ape":
                return Enum450.AustraliaPostEParcel;
            case "ap":
                return Enum450.AustraliaPost;
            case "aztec":
                return Enum450.Aztec;
            case "codabar":
                return Enum450.Codabar;
            case "code11":
                return Enum450.Code11;
            case "code128":
                return Enum450.Code128;
            case "code16K":
                return Enum450.Code16K;
            case "code32":
                return Enum450.Code32;
            case "code39E":
                return Enum450.Code39Extended;
            case "code39S":
                return Enum450.Code39Standard;
            case "code93E":
                return Enum450.Code93Extended;
            case "code93S":
                return Enum450.Code93Standard;
            case "databarE":
                return Enum450.DatabarExpanded;
            case "databarES":
                return Enum450.DatabarExpandedStacked;
            case "databarL":
                return Enum450.DatabarLimited;
            case "databarOD":
                return Enum450.DatabarOmniDirectional;
            case "databarS":
                return Enum450.DatabarStacked;
            case "databarSOD":
                return Enum450.DatabarStackedOmniDirectional;
            case "databarT":
                return Enum450.DatabarTruncated;
            case "dltf":
                return Enum450.DataLogic2of5;
            case "dm":
                return Enum450.DataMatrix;
            case "dpi":
                return Enum450.DeutschePostIdentcode;
            case "dpl":
                return Enum450.DeutschePostLeitcode;
            case "dotCode":
                return Enum450.DotCode;
            case "dkix":
                return Enum450.DutchKix;
            case "ean13":
                return Enum450.Ean13;
            case "ean14":
                return Enum450.Ean14;
            case "ean8":
                return Enum450.Ean8;
            case "code128GS1":
                return Enum450.Gs1Code128;
            case "dmGS1":
                return Enum450.Gs1DataMatrix;
            case "qrGS1":
                return Enum450.Gs1Qr;
            case "iatatf":
                return Enum450.Iata2of5;
            case "itf":
                return Enum450.Interleaved2of5;
            case "isbn":
                return Enum450.Isbn;
            case "ismn":
                return Enum450.Ismn;
            case "issn":
                return Enum450.Issn;
            case "ip25":
                return Enum450.ItalianPost25;
            case "itf14":
                return Enum450.Itf14;
            case "itf6":
                return Enum450.Itf6;
            case "macroPdf417":
                return Enum450.MacroPdf417;
            case "mtf":
                return Enum450.Matrix2of5;
            case "maxiCode":
                return Enum450.MaxiCode;
            case "microPdf417":
                return Enum450.MicroPdf417;
            case "msi":
                return Enum450.Msi;
            case "oneCode":
                return Enum450.OneCode;
            case "opc":
                return Enum450.Opc;
            case "patchCode":
                return Enum450.PatchCode;
            case "pdf417":
                return Enum450.Pdf417;
            case "pharmacode":
                return Enum450.Pharmacode;
            case "planet":
                return Enum450.Planet;
            case "postnet":
                return Enum450.Postnet;
            case "pzn":
                return Enum450.Pzn;
            case "qr":
                return Enum450.Qr;
            case "rm4scc":
                return Enum450.Rm4scc;
            case "scc14":
                return Enum450.Scc14;
            case "sp":
                return Enum450.SingaporePost;
            case "sscc18":
                return Enum450.Sscc18;
            case "stf":
                return Enum450.Standard2of5;
            case "spp":
                return Enum450.SwissPostParcel;
            case "upca":
                return Enum450.Upca;
            case "upce":
                return Enum450.Upce;
            case "vin":
                return Enum450.Vin;
            default:
                return Enum450.None;
        }
    }

    private float ParsePositiveRealAttribute()
    {
        // Entered with the attribute name as the current token, which is kept for the error
        // message before the = and literal tokens are read.
        string attribute = this.tokenText;
        this.ReadExpectedToken(TokenKind.AttributeEquals);
        this.ReadExpectedToken(TokenKind.StringLiteral);
        double real = NumberParser.smethod_13(this.tokenText);
        // NaN, zero and negative values are rejected. For example, barHeight="12.5" gives 12.5f,
        // while barHeight="0" throws.
        if (double.IsNaN(real) || real <= 0.0)
            throw new Exception9(string.Format(
                "String '{0}' does not represent a valid positive real number and can not be used for attribute '{1}'.",
                (object) this.tokenText, (object) attribute));
        return (float) real;
    }

    private void ParseDocTag()
    {
        // Without method_25().imethod_20(), the "doc" name itself is reported as unexpected.
        if (this.method_25().imethod_20() == null)
            throw this.CreateUnexpectedTokenException();
        // The doc tag is refused in the image container, chart title and chart series name
        // contexts, each with its own message.
        if (this.method_24().imethod_4())
            throw new Exception9(string.Format("Tag '{0}' is not supported within an image container.",
                (object) this.tagName));
        if (this.method_24().imethod_5())
            throw new Exception9(string.Format("Tag '{0}' is not supported within a chart title.",
                (object) this.tagName));
        if (this.method_24().imethod_6())
            throw new Exception9(string.Format("Tag '{0}' is not supported within a chart series name.",
                (object) this.tagName));
        IParsedExpression expressionNode = this.ParseBracketedExpression();
        // Inline points are registered with method_23 inside CompleteTag.
        object point = this.CompleteTag(Enum159.InlinePoint);
        this.method_6(point, point, expressionNode);
    }

    private void ParseXTag()
    {
        // x is allowed in a chart title or a series name. In a series name it goes to method_9
        // with the index from imethod_11; otherwise (chart title) it goes to method_8.
        this.EnsureInChartSeries(true);
        IParsedExpression expressionNode = this.ParseBracketedExpression();
        if (this.method_24().imethod_6())
            this.method_9(this.method_24().imethod_11(), expressionNode);
        else
            this.method_8(expressionNode);
        // ChartArea is not registered by CompleteTag, and the returned point is not needed.
        this.CompleteTag(Enum159.ChartArea);
    }

    private void ParseYTag()
    {
        // y is allowed only in a series name. The index from imethod_11 is used both for the value
        // expression and for method_12's two extra values.
        this.EnsureInChartSeries(false);
        IParsedExpression expressionNode = this.ParseBracketedExpression();
        int index = this.method_24().imethod_11();
        this.method_10(index, expressionNode);
        this.method_12(index, this.method_24().imethod_8(), this.method_24().imethod_7());
        this.CompleteTag(Enum159.ChartArea);
    }

    private void ParseSizeTag()
    {
        // size is allowed only in a series name, like y.
        this.EnsureInChartSeries(false);
        IParsedExpression expressionNode = this.ParseBracketedExpression();
        this.method_11(this.method_24().imethod_11(), expressionNode);
        this.CompleteTag(Enum159.ChartArea);
    }

    private void EnsureInChartSeries(bool allowChartTitle)
    {
        // The location check is skipped only when a chart title is allowed and present. Otherwise
        // a series name is required; for x the message reads "...within a chart title or chart
        // series name."
        if (!allowChartTitle || !this.method_24().imethod_5())
        {
            if (!this.method_24().imethod_6())
            {
                string str = !allowChartTitle ? string.Empty : "chart title or ";
                throw new Exception9(string.Format("Tag '{0}' must be located within a {1}chart series name.",
                    (object) this.tagName, (object) str));
            }
        }

        // The enclosing chart must also satisfy method_27, which the message describes as a title
        // marked with foreach.
        if (this.method_27())
            return;
        throw new Exception9(string.Format(
            "Tag '{0}' must be located within a chart marked with tag '{1}' in its title.", (object) this.tagName,
            (object) "foreach"));
    }

    private IParsedExpression ParseBracketedExpression()
    {
        // Expects '[' and the expression, then ">>" immediately; no switches or attributes may
        // follow.
        this.ReadExpectedToken(TokenKind.ExpressionStart);
        IParsedExpression expressionNode = this.method_0();
        this.ReadExpectedToken(TokenKind.TagEnd);
        return expressionNode;
    }

    private void ParseNextTag()
    {
        // <<next>> has no arguments and yields one inline point used as both start and end.
        this.ReadExpectedToken(TokenKind.TagEnd);
        object executionInfo = this.CompleteTag(Enum159.InlinePoint);
        this.method_14(executionInfo, executionInfo);
    }

    private void ParseClosingTag()
    {
        // Set to "/" so that a missing name is reported as a "Closing tag" error; after that the
        // real name replaces it.
        this.tagName = "/";
        this.ReadExpectedToken(TokenKind.Name);
        this.tagName = this.tokenText;
        string name = this.tagName;
        if (name != null)
        {
            // Only foreach and if have closing tags; "/else" and any other name are unexpected.
            if (!(name == "foreach"))
            {
                if (name == "if")
                    this.ParseIfClosingTag();
                else
                    throw this.CreateUnexpectedTokenException();
            }
            else
                this.ParseForeachClosingTag();
        }
        else
            throw this.CreateUnexpectedTokenException();
    }

    private void ParseForeachClosingTag()
    {
        this.ReadExpectedToken(TokenKind.TagEnd);
        // method_2 runs before the boundary is completed. FlushChartIfNeeded also calls method_2
        // when a chart ends.
        this.method_2();
        Class4679 boundary = (Class4679) this.CompleteTag(Enum159.DocumentBlockBoundary);
        // The boundary's second part was already registered with method_23 in CompleteTag.
        this.method_16(boundary.method_0());
    }

    private void ParseIfClosingTag()
    {
        this.ReadExpectedToken(TokenKind.TagEnd);
        Class4679 boundary = (Class4679) this.CompleteTag(Enum159.DocumentBlockBoundary);
        // Both calls receive the same boundary part: method_20 first, as for else/elseif, then
        // method_18.
        this.method_20(boundary.method_0());
        this.method_18(boundary.method_0());
    }

    private void ReadExpectedToken(TokenKind expectedKind)
    {
        // Every tag parser reads its tokens this way, so input that ends inside a tag becomes
        // "Unexpected end of template."
        this.ReadRequiredToken();
        this.ExpectToken(expectedKind);
    }

    private void ReadRequiredToken()
    {
        if (!this.TryReadToken())
            throw TemplateTagParser.CreateUnexpectedEndException();
    }

    private bool TryReadToken()
    {
        // Outside a tag, characters are skipped until a marked "<<" is found. If the input ends
        // first, the loop breaks with isAtEnd set and the method returns false below.
        if (!this.isInsideTag)
        {
            while (true)
            {
                if (this.TryReadTagStart() && this.tokenKind != TokenKind.CharacterData)
                    return true;
                if (!this.MoveNext())
                    break;
            }
        }

        // Whitespace between tokens inside a tag is insignificant.
        while (!this.isAtEnd && char.IsWhiteSpace(this.method_24().imethod_1()))
            this.MoveNext();

        if (this.isAtEnd)
            return false;
        // ">>" is tested first, so a lone '>' becomes a one-character CharacterData token.
        if (this.TryReadTagEnd())
            return true;
        if (this.TryReadCharToken('[', TokenKind.ExpressionStart))
            return true;
        if (this.TryReadCharToken(':', TokenKind.ExpressionSeparator))
            return true;
        if (this.TryReadCharToken('-', TokenKind.AttributeName))
            return true;
        if (this.TryReadCharToken('=', TokenKind.AttributeEquals))
            return true;
        if (this.TryReadCharToken('/', TokenKind.ClosingTagStart))
            return true;
        if (this.TryReadStringLiteral())
            return true;
        if (this.TryReadName())
            return true;
        // Any other character becomes a CharacterData token, which every parser rejects as
        // "Character 'c' is unexpected."
        char first = this.method_24().imethod_1();
        this.MoveNext();
        this.SetToken(TokenKind.CharacterData, first.ToString());
        return true;
    }

    private bool TryReadTagStart()
    {
        if (this.method_24().imethod_1() != '<')
            return false;
        // The marker is taken at the first '<', before the cursor moves on.
        Interface231 mateToken = this.method_24().imethod_2();
        if (this.MoveNext() && this.method_24().imethod_1() == '<')
        {
            // A "<<" without a marker is plain text, so the tokenizer stays in text mode.
            if (mateToken != null)
                this.isInsideTag = true;
            this.MoveNext();
            this.SetToken(mateToken != null ? TokenKind.TagStart : TokenKind.CharacterData, "<<");
            this.tagStartMarker = mateToken;
        }
        else
            this.SetToken(TokenKind.CharacterData, "<");

        return true;
    }

    private bool TryReadTagEnd()
    {
        if (this.method_24().imethod_1() != '>')
            return false;
        if (this.MoveNext() && this.method_24().imethod_1() == '>')
        {
            // Unlike the start marker, the end marker is taken at the second '>'.
            Interface231 mateToken = this.method_24().imethod_3();
            // Leaving the tag switches TryReadToken back to skipping text on its next call.
            if (mateToken != null)
                this.isInsideTag = false;
            this.MoveNext();
            this.SetToken(mateToken != null ? TokenKind.TagEnd : TokenKind.CharacterData, ">>");
            this.tagEndMarker = mateToken;
        }
        else
            this.SetToken(TokenKind.CharacterData, ">");

        return true;
    }

    private bool TryReadCharToken(char tokenChar, TokenKind kind)
    {
        // Handles the one-character punctuation tokens '[', ':', '-', '=' and '/'.
        if (this.method_24().imethod_1() != tokenChar)
            return false;
        this.MoveNext();
        this.SetToken(kind, tokenChar.ToString());
        return true;
    }

    private bool TryReadStringLiteral()
    {
        if (this.method_24().imethod_1() != '"')
            return false;
        System.Text.StringBuilder stringBuilder = new StringBuilder();
        while (this.MoveNext())
        {
            char c = this.method_24().imethod_1();
            // The closing quote ends the literal; its text excludes both quotes.
            if (c == '"')
            {
                this.MoveNext();
                this.SetToken(TokenKind.StringLiteral, stringBuilder.ToString());
                return true;
            }

            // A backslash escapes only a quote: \" yields ", while \n keeps both characters,
            // backslash and n.
            if (c == '\\')
            {
                if (this.MoveNext())
                {
                    if (this.method_24().imethod_1() != '"')
                        stringBuilder.Append('\\');
                    stringBuilder.Append(this.method_24().imethod_1());
                }
            }
            else
                stringBuilder.Append(this.method_24().imethod_1());
        }

        // Reached when the input ends before the closing quote, including right after a trailing
        // backslash.
        throw TemplateTagParser.CreateUnexpectedEndException();
    }

    private bool TryReadName()
    {
        // smethod_17 decides which characters can start a name, and smethod_18 which can continue
        // one.
        if (!CharacterClassifier.smethod_17(this.method_24().imethod_1()))
            return false;
        System.Text.StringBuilder stringBuilder = new StringBuilder();
        do
        {
            stringBuilder.Append(this.method_24().imethod_1());
        } while (this.MoveNext() && CharacterClassifier.smethod_18(this.method_24().imethod_1()));

        // A name that runs to the end of input cannot be followed by ">>", so it is reported as an
        // unexpected end.
        if (this.isAtEnd)
            throw TemplateTagParser.CreateUnexpectedEndException();
        this.SetToken(TokenKind.Name, stringBuilder.ToString());
        return true;
    }

    private void SetToken(TokenKind kind, string text)
    {
        this.tokenKind = kind;
        this.tokenText = text;
    }

    private bool MoveNext()
    {
        bool flag = this.MoveNextCore();
        // Every cursor move, including the failing one at the end, gives FlushChartIfNeeded a
        // chance to close the current chart.
        this.FlushChartIfNeeded(!flag);
        return flag;
    }

    private bool MoveNextCore()
    {
        if (this.isAtEnd)
            return false;
        // imethod_0 advances the underlying cursor; once it fails, isAtEnd keeps later calls from
        // advancing again.
        if (!this.method_24().imethod_0())
        {
            this.isAtEnd = true;
            return false;
        }

        // A 0xFFFF character inside a tag is reported as non-text data; outside tags it is skipped
        // like any text.
        if (this.isInsideTag && (int) this.method_24().imethod_1() == ushort.MaxValue)
            throw new Exception9("Non-text data inside a tag is forbidden.");
        return true;
    }

    private void FlushChartIfNeeded(bool reachedEnd)
    {
        // Flushes only when method_27 holds and either the end was reached or the cursor's
        // imethod_12 differs from currentChart. It calls method_2 and then method_13.
        if (!this.method_27() || !reachedEnd && this.currentChart == this.method_24().imethod_12())
            return;
        this.method_2();
        this.method_13();
        this.currentChart = null;
    }

    private object CompleteTag(Enum159 kind)
    {
        // Both markers are non-null here, because every caller has just read a marked TagStart and
        // a marked TagEnd.
        object counter = this.tagStartMarker.imethod_2();
        object obj = this.tagEndMarker.imethod_2();
        object point = this.method_25().imethod_16(counter, obj, kind);
        // Only document blocks, block boundaries and inline points are registered with method_23,
        // keyed by the start marker's value. For a boundary, its second part is registered rather
        // than the boundary itself.
        if (TemplateTagParser.RequiresExecutionInfo(kind))
        {
            object executionInfo = kind == Enum159.DocumentBlockBoundary
                ? ((Class4679) point).method_1()
                : point;
            this.method_23(counter, executionInfo);
        }

        return point;
    }

    private static bool RequiresExecutionInfo(Enum159 kind)
    {
        switch (kind)
        {
            case Enum159.DocumentBlock:
            case Enum159.DocumentBlockBoundary:
            case Enum159.InlinePoint:
                return true;
            default:
                return false;
        }
    }

    private void ExpectName(string expectedName)
    {
        this.ExpectToken(TokenKind.Name);
        // Both kind and exact text must match, compared ordinally and case-sensitively.
        if (!string.Equals(this.tokenText, expectedName))
            throw this.CreateUnexpectedTokenException();
    }

    private void ExpectToken(TokenKind expectedKind)
    {
        if (this.tokenKind != expectedKind)
            throw this.CreateUnexpectedTokenException();
    }

    private Exception9 CreateUnexpectedTokenException()
    {
        // Builds the message from the current token, e.g. "Token 'fitAll' is unexpected."
        return TemplateTagParser.CreateUnexpectedException(this.tokenKind, this.tokenText);
    }

    private static Exception9 CreateUnexpectedException(TokenKind kind, string text)
    {
        return new Exception9(TemplateTagParser.DescribeToken(text, kind) + " is unexpected.");
    }

    private static string DescribeToken(string text, TokenKind kind)
    {
        // Single-character kinds print only the first character, e.g. "Character '-'". An unlisted
        // kind throws InvalidOperationException.
        switch (kind)
        {
            case TokenKind.CharacterData:
            case TokenKind.ExpressionStart:
            case TokenKind.ExpressionSeparator:
            case TokenKind.AttributeName:
            case TokenKind.AttributeEquals:
            case TokenKind.ClosingTagStart:
                return string.Format("Character '{0}'", (object) text[0]);
            case TokenKind.TagStart:
                return "Tag start";
            case TokenKind.TagEnd:
                return "Tag end";
            case TokenKind.StringLiteral:
                return string.Format("String literal '{0}'", (object) text);
            case TokenKind.Name:
                return string.Format("Token '{0}'", (object) text);
            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Raised whenever input ends while a tag still needs tokens.
    /// </summary>
    private static Exception9 CreateUnexpectedEndException()
    {
        return new Exception9("Unexpected end of template.");
    }

    protected override string DecorateErrorMessage(string message)
    {
        // Errors raised outside any tag keep their message. Inside a tag the message gains a
        // prefix, e.g. "Tag 'image' is not well-formed. Token 'fitAll' is unexpected."
        if (this.tagName == null)
            return message;
        return this.DescribeTag() + " is not well-formed. " + message;
    }

    private string DescribeTag()
    {
        string str;
        if ((str = this.tagName) != null)
        {
            // "[]" and "/" are the placeholders set by ParseExpressionTag and ParseClosingTag; any
            // other name is quoted.
            if (!(str == "[]"))
            {
                if (str == "/")
                    return "Closing tag";
            }
            else
                return "Expression tag";
        }

        return string.Format("Tag '{0}'", (object) this.tagName);
    }

    /// <summary>
    /// Hands ']' to the base class, the character paired with the '[' that opens expressions in
    /// these tags.
    /// </summary>
    [SpecialName]
    protected override char ClosingChar()
    {
        return ']';
    }

    /// <summary>
    /// Each kind comes from TryReadToken: '[' ':' '-' '=' '/' give the punctuation kinds, marked
    /// "&lt;&lt;" and "&gt;&gt;" give TagStart and TagEnd, and quoted text and names give
    /// StringLiteral and Name.
    /// </summary>
    private enum TokenKind
    {
        CharacterData = 0,
        ExpressionStart = 1,
        ExpressionSeparator = 2,
        AttributeName = 3,
        AttributeEquals = 4,
        ClosingTagStart = 5,
        TagStart = 6,
        TagEnd = 7,
        StringLiteral = 8,
        Name = 9
    }

    /// <summary>
    /// Collects barcode attributes and rejects any attribute that appears twice. An unset type is
    /// None and unset sizes are NaN.
    /// </summary>
    private sealed class BarcodeOptions
    {
        private readonly TemplateTagParser parser;
        private Enum450 barcodeType;
        private bool noText;
        private float barHeight;
        private float scale;

        internal BarcodeOptions(TemplateTagParser parser)
        {
            this.barHeight = float.NaN;
            this.scale = float.NaN;
            this.parser = parser;
        }

        internal Enum450 GetBarcodeType()
        {
            return this.barcodeType;
        }

        internal void SetBarcodeType(Enum450 value)
        {
            if (this.barcodeType != Enum450.None)
                throw this.parser.CreateUnexpectedTokenException();
            this.barcodeType = value;
        }

        internal float GetBarHeight()
        {
            return this.barHeight;
        }

        /// <summary>
        /// The duplicate error is built from the literal name because the current token is by then
        /// the value string.
        /// </summary>
        internal void SetBarHeight(float value)
        {
            if (!float.IsNaN(this.barHeight))
                throw TemplateTagParser.CreateUnexpectedException(TokenKind.Name, "barHeight");
            this.barHeight = value;
        }

        internal float GetScale()
        {
            return this.scale;
        }

        internal void SetScale(float value)
        {
            if (!float.IsNaN(this.scale))
                throw TemplateTagParser.CreateUnexpectedException(TokenKind.Name, "scale");
            this.scale = value;
        }

        internal bool GetNoText()
        {
            return this.noText;
        }

        internal void SetNoText(bool value)
        {
            if (this.noText)
                throw this.parser.CreateUnexpectedTokenException();
            this.noText = value;
        }
    }

    /// <summary>
    /// Collects the ':' switches of an expression tag. Format text and numbering style share one
    /// slot, so at most one of them may appear once, while the case style may appear once alongside
    /// either.
    /// </summary>
    private sealed class NumberingOptions
    {
        private readonly TemplateTagParser parser;
        private string text;
        private Enum310 numberingStyle;
        private Enum278 caseStyle;

        internal NumberingOptions(TemplateTagParser parser)
        {
            this.parser = parser;
        }

        private void EnsureFormatNotSpecified()
        {
            // E.g. :"0.00":roman fails at "roman" because text is already set.
            if (this.text != null || this.numberingStyle != Enum310.None)
                throw this.parser.CreateUnexpectedTokenException();
        }

        internal string GetText()
        {
            return this.text;
        }

        internal void SetText(string value)
        {
            this.EnsureFormatNotSpecified();
            this.text = value;
        }

        internal Enum310 GetNumberingStyle()
        {
            return this.numberingStyle;
        }

        internal void SetNumberingStyle(Enum310 value)
        {
            this.EnsureFormatNotSpecified();
            this.numberingStyle = value;
        }

        internal Enum278 GetCaseStyle()
        {
            return this.caseStyle;
        }

        internal void SetCaseStyle(Enum278 value)
        {
            // A second case style, e.g. :upper:lower, is rejected.
            if (this.caseStyle != Enum278.None)
                throw this.parser.CreateUnexpectedTokenException();
            this.caseStyle = value;
        }
    }
}
