/*
 * Holds three ParseOptions values that have shared defaults. ToResult writes only the values that
 * differ from their default, each tagged with its position 0, 1 or 2, so a holder built with the
 * parameterless constructor yields an empty chain. FromObject passes holders through, builds one
 * from a DataSource, and throws ArgumentException for anything else.
 */
using System;

internal sealed partial class OptionalFlagsHolder : Stage
{
    public static readonly ParseOptions DefaultFlagOne = new ParseOptions(AlgorithmIds.DefaultHash, NullStage.Instance);
    /// <summary>
    /// The second default nests the first as its parameter, so it must stay below it. Static
    /// initializers run in text order, and swapping the two would capture a null.
    /// </summary>
    public static readonly ParseOptions DefaultFlagTwo = new ParseOptions(EncryptionIds.MaskGenerator, DefaultFlagOne);
    public static readonly ParseOptions DefaultFlagThree = new ParseOptions(EncryptionIds.SourceSpecified, new ByteStage(new byte[0]));

    public OptionalFlagsHolder()
    {
        this.flagOne = DefaultFlagOne;
        this.flagTwo = DefaultFlagTwo;
        this.flagThree = DefaultFlagThree;
    }

    public OptionalFlagsHolder(ParseOptions flagOne, ParseOptions flagTwo, ParseOptions flagThree)
    {
        this.flagOne = flagOne;
        this.flagTwo = flagTwo;
        this.flagThree = flagThree;
    }

    public ParseOptions GetFlagOne()
    {
        return this.flagOne;
    }
    public ParseOptions GetFlagTwo()
    {
        return this.flagTwo;
    }

    public ParseOptions GetFlagThree()
    {
        return this.flagThree;
    }

    public override ChainResult ToResult()
    {
        EntryContext tos = new EntryContext(new Stage[0]);
        // Tags 0 to 2 identify which flag is present, since any of them may be left out of the
        // output.
        if (!this.flagOne.Equals(DefaultFlagOne))
        {
            tos.AddOptional(new Stage[] { new TaggedStage(true, 0, this.flagOne) });
        }
        if (!this.flagTwo.Equals(DefaultFlagTwo))
        {
            tos.AddOptional(new Stage[] { new TaggedStage(true, 1, this.flagTwo) });
        }
        if (!this.flagThree.Equals(DefaultFlagThree))
        {
            tos.AddOptional(new Stage[] { new TaggedStage(true, 2, this.flagThree) });
        }
        return new StageChain(tos);
    }

    public static OptionalFlagsHolder FromObject(object obj)
    {
        if (obj is OptionalFlagsHolder)
        {
            return (OptionalFlagsHolder) obj;
        }
        if (!(obj is DataSource))
        {
            throw new ArgumentException("Unknown object in factory: " + (obj == null ? "null" : obj.GetType().FullName), "obj");
        }
        return new OptionalFlagsHolder((DataSource) obj);
    }

    private ParseOptions flagOne;
    private ParseOptions flagTwo;
    private ParseOptions flagThree;
}
