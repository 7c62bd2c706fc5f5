namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using System.Xml.Serialization;

/// <summary>
/// Represents CompositeDictionary identifier.
/// </summary>
public class CompositeDictionaryIdentifier : DocumentEditIdentifier
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeDictionaryIdentifier"/> class.
    /// </summary>
    /// <param name="dictionaryCode">Dictionary type code.</param>
    /// <param name="key">Key.</param>
    public CompositeDictionaryIdentifier(string dictionaryCode, string key)
        : base(dictionaryCode, key)
    {
        // Both members start non-null, so callers can add parameters or set filter fields without
        // a null check.
        this.ObjectParameters = new SerializableStringDictionary();
        this.FilterDataObject = new DictionaryFilterData();
    }

    /// <summary>
    /// Gets or sets a filter object to restrict the range of output documents.
    /// </summary>
    [XmlIgnore]
    public new DictionaryFilterData FilterData
    {
        get
        {
            // The filter lives in the base FilterDataObject slot. If that slot is null, a new
            // empty filter is created and stored, so repeated reads return the same instance.
            return (DictionaryFilterData)
                (this.FilterDataObject ?? (this.FilterDataObject = new DictionaryFilterData()));
        }

        // Whatever is assigned goes into the base slot, so the base class sees the same filter.
        // Assigning null is allowed, and the next read replaces it with an empty filter.
        set
        {
            this.FilterDataObject = value;
        }
    }

    /// <summary>
    /// Gets or sets the extremity object parameters.
    /// </summary>
    /// <remarks>
    /// The extremity parameters are used for one-time MacroCode execution.
    /// </remarks>
    /// <value>The object parameters.</value>
    public SerializableStringDictionary ObjectParameters { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the forming document (or record) is  disabled.
    /// </summary>
    public bool AddNewRecordDisabled { get; set; }
}
