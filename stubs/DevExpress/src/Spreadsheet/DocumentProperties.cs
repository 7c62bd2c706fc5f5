// Stands in for the renamed DevExpress spreadsheet's document properties: title, description and named
// custom properties, kept in the ClosedXML workbook's own properties.
namespace MKS.Spreadsheet;

public class DocumentProperties
{
    private readonly Workbook m_workbook;

    internal DocumentProperties(Workbook workbook)
    {
        m_workbook = workbook;
        Custom = new CustomDocumentProperties(workbook);
    }

    public string Title
    {
        get => m_workbook.Book.Properties.Title;
        set => m_workbook.Book.Properties.Title = value;
    }

    public string Description
    {
        get => m_workbook.Book.Properties.Comments;
        set => m_workbook.Book.Properties.Comments = value;
    }

    public CustomDocumentProperties Custom { get; }
}

/// <summary>
/// Named custom properties of the workbook; an absent name reads as null.
/// </summary>
public class CustomDocumentProperties
{
    internal const string OriginalFileName = "OriginalFileName";
    private readonly Workbook m_workbook;

    internal CustomDocumentProperties(Workbook workbook) => m_workbook = workbook;

    public CellValue this[string name]
    {
        get
        {
            var properties = m_workbook.Book.CustomProperties;
            return properties.Any(p => p.Name == name) ? new CellValue(properties.CustomProperty(name).Value) : null;
        }
        set
        {
            var properties = m_workbook.Book.CustomProperties;
            if (properties.Any(p => p.Name == name))
                properties.Delete(name);
            if (value?.Value != null)
                properties.Add(name, value.Value);
        }
    }
}

/// <summary>
/// A value of a cell or a custom property.
/// </summary>
public class CellValue
{
    public CellValue(object value) => Value = value;

    internal object Value { get; }

    public bool IsText => Value is string;

    public string TextValue => Value as string;

    public static implicit operator CellValue(string value) => new(value);

    public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
}
