namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// An entry of a reference table: id, name and short name.
/// </summary>
public class DictionaryType
{
    public int Id { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }
}
