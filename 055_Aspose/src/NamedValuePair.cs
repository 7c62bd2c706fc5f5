/*
 * Holds a name stage and a value stage and emits them as a two-element chain, name first.
 * FromObject passes existing pairs through and wraps a DataSource. Anything else throws
 * ArgumentException naming either null or the object's type.
 */
using System;

internal sealed partial class NamedValuePair : Stage
{
    /// <summary>
    /// The string name is wrapped in a new SourceContext before delegating to the other
    /// constructor.
    /// </summary>
    public NamedValuePair(string name, Stage value) : this(new SourceContext(name), value)
    {
    }

    public NamedValuePair(SourceContext name, Stage value)
    {
        this.name = name;
        this.value = value;
    }

    public SourceContext GetName()
    {
        return this.name;
    }

    public Stage GetValue()
    {
        return this.value;
    }

    public override ChainResult ToResult()
    {
        return new StageChain(new Stage[] { this.name, this.value });
    }

    public static NamedValuePair FromObject(object obj)
    {
        if (obj is NamedValuePair)
        {
            return (NamedValuePair) obj;
        }
        if (!(obj is DataSource))
        {
            throw new ArgumentException("Invalid object: " + (obj == null ? "null" : obj.GetType().Name), "obj");
        }
        return new NamedValuePair((DataSource) obj);
    }

    private readonly SourceContext name;
    private readonly Stage value;
}
