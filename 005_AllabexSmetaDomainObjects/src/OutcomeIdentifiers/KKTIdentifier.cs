namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;


using Allabex.Core.Identifiers;
using Allabex.Smeta.DomainObjects.Items;

/// <summary>
/// Represents identifier for KKT.
/// </summary>
[Serializable]
public class KKTIdentifier : OutcomeIdentifier
{
    /// <summary>
    /// A parameterless constructor leaves every property null.
    /// </summary>
    public KKTIdentifier()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="KKTIdentifier"/> class.
    /// </summary>
    /// <param name="externalDevice">External device.</param>
    public KKTIdentifier(string externalDevice)
    {
        // Only the device is set. Link, codes, macro and request stay null until they are
        // assigned.
        this.ExternalDevice = externalDevice;
    }

    public KKTIdentifier(string externalDevice, string link) : this(externalDevice)
    {
        // Chaining to the one-argument constructor sets the device first, then the link.
        this.Link = link;
    }

    /// <summary>
    /// Gets or sets the link.
    /// </summary>
    public string Link { get; set; }

    /// <summary>
    /// Gets or sets external device.
    /// </summary>
    public string ExternalDevice { get; set; }

    /// <summary>
    /// Gets or sets the object code.
    /// </summary>
    /// <value>Sting object code.</value>
    public string ObjectCode { get; set; }

    /// <summary>
    /// Gets or sets the doclink.
    /// </summary>
    public string DocLink { get; set; }

    /// <summary>
    /// Gets or sets executing macro.
    /// </summary>
    public string ExecutingMacro { get; set; }

    /// <summary>
    /// Gets or sets JsonReqeust.
    /// </summary>
    public JsonRequest JsonRequest { get; set; }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        // No arguments are sent, and equality is inherited from the base class. The device and the
        // request reach their consumer only through this object.
        return new ObjectAttributeDictionary();
    }
}
