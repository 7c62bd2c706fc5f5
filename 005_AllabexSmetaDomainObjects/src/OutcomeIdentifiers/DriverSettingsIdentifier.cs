namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents identifier for driver settigs form (002010137).
/// </summary>
[Serializable]
public class DriverSettingsIdentifier : DocumentEditIdentifier
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DriverSettingsIdentifier"/> class.
    /// </summary>
    /// <param name="documentCode">Document type code.</param>
    /// <param name="documentLink">Document type link.</param>
    public DriverSettingsIdentifier(string documentCode, string documentLink)
        : base(documentCode, documentLink)
    {
    }

    /// <summary>
    /// Gets or sets filds of child grid.
    /// </summary>
    public string FieldsChild { get; set; }

    /// <summary>
    /// Gets or sets filds of parent grid.
    /// </summary>
    public string FieldsParent { get; set; }

    /// <summary>
    /// Gets or sets active row index.
    /// </summary>
    public int ActiveRowIndex { get; set; }

    /// <summary>
    /// Gets or sets table name of source for adding.
    /// </summary>
    public string TableName { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether gets or sets edit row state.
    /// </summary>
    public int EditRow { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether gets or sets save parent
    /// </summary>
    public int SaveParent { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether subcribe save outcome to parent grid events.
    /// </summary>
    public int AskSave { get; set; }

    /// <summary>
    /// Gets or sets a value identifying next auto number row.
    /// </summary>
    public string AutoNumberField { get; set; }

    /// <summary>
    /// Gets or sets source attribute code for grid row copy function.
    /// </summary>
    public string SourseGrid { get; set; }

    /// <summary>
    /// Gets or sets source attribute parameter value for grid row copy function.
    /// </summary>
    public string SourseGridParam { get; set; }

    /// <summary>
    /// Gets or sets destination attribute code for grid row copy function.
    /// </summary>
    public string ValueGridParam { get; set; }

    /// <summary>
    /// Gets or sets destination attribute code for grid row copy function.
    /// </summary>
    public string DestGrid { get; set; }

    /// <summary>
    /// Gets or sets destination child attribute code for grid row copy function.
    /// </summary>
    public string FieldChildDop { get; set; }

    /// <summary>
    /// Gets or sets destination parent attribute code for grid row copy function.
    /// </summary>
    public string FieldParentDop { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // Equality succeeds only when the other object is a DriverSettingsIdentifier. Any other
        // type given as the argument returns false here.
        if (other is not DriverSettingsIdentifier identifier)
        {
            return false;
        }

        // Only the grid layout, row, table and edit or save flags are compared. AskSave,
        // AutoNumberField and the copy-function fields are ignored, as is the base document code
        // and link.
        return this.FieldsChild == identifier.FieldsChild
            && this.FieldsParent == identifier.FieldsParent
            && this.ActiveRowIndex == identifier.ActiveRowIndex
            && this.TableName == identifier.TableName
            && this.EditRow == identifier.EditRow
            && this.SaveParent == identifier.SaveParent;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // The handler is selected by the fixed ID "ADD_ROW_WITH_FORM". None of the settings on
        // this object are sent as arguments.
        result.Add("ID", "ADD_ROW_WITH_FORM");
        return result;
    }
}
