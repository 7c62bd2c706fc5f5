/// <summary>
/// Generic content elements in the structure tree.
/// </summary>
internal sealed class StructureElement : StructureNode2
{
    #region Fields
    /// <summary>
    /// The structure type.
    /// </summary>
    private readonly string structType;

    /// <summary>
    /// The structure parent element.
    /// </summary>
    private StructureNode2 parentElement;

    /// <summary>
    /// The alternate text.
    /// </summary>
    private readonly string alternateText;
    #endregion

    #region Public interface
    /// <summary>
    /// Initializes a new instance of the <see cref="StructureElement"/> class.
    /// </summary>
    /// <param name="documentContext">The pdf creator.</param>
    /// <param name="structType">The structure type.</param>
    public StructureElement(DocumentContext documentContext, string structType)
        : this(documentContext, structType, string.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StructureElement"/> class.
    /// </summary>
    /// <param name="documentContext">The pdf creator.</param>
    /// <param name="structType">The structure type.</param>
    /// <param name="alternateText">In addition to TextSpan for alternate text.</param>
    public StructureElement(DocumentContext documentContext, string structType, string alternateText)
        : base(documentContext)
    {
        // structType is written verbatim as the /S value, so it needs the same leading-slash form
        // as "/StructElem".
        this.structType = structType;
        this.alternateText = alternateText;
    }
    #endregion

    /// <summary>
    /// The write structural content.
    /// </summary>
    /// <param name="writer">The pdf stream.</param>
    protected override void WriteDictionary(PdfDictionaryWriter writer)
    {
        // Every entry, including those from method_10, is written between method_15 and method_16;
        // keep new entries inside that pair.
        writer.method_15();

        writer.method_17("/Type", "/StructElem");
        writer.method_17("/S", this.structType);
        // SetParentElement must have been called with a non-null parent before this runs, since /P
        // reads the parent through method_2.
        writer.method_17("/P", this.parentElement.method_2());

        // /Alt is optional, so it is written only when smethod_3 accepts the text; the one-text
        // constructor passes string.Empty here.
        if (CharacterClassifier.smethod_3(this.alternateText))
        {
            writer.method_22("/Alt", this.alternateText);
        }

        method_10(writer);

        writer.method_16();
    }

    /// <summary>
    /// See PDF32000_2008.pdf at ISO 14.7.2 Table 323.
    /// </summary>
    /// <param name="writer">The pdf stream.</param>
    protected override void WriteFooter(PdfDictionaryWriter writer)
    {
    }

    /// <summary>
    /// Gets the structure parent element.
    /// </summary>
    /// <returns>The structure parent element.</returns>
    public StructureNode2 GetParentElement()
    {
        return this.parentElement;
    }

    /// <summary>
    /// Sets the structure parent element.
    /// </summary>
    /// <param name="parentElement">The structure parent element.</param>
    public void SetParentElement(StructureNode2 parentElement)
    {
        // The parent may be replaced at any time; only the value held when WriteDictionary runs is
        // written.
        this.parentElement = parentElement;
    }

    /// <summary>
    /// Gets the structure type.
    /// </summary>
    public string GetStructType()
    {
        return this.structType;
    }

    /// <summary>
    /// Gets the alternate text.
    /// </summary>
    public string GetAlternateText()
    {
        return this.alternateText;
    }
}
