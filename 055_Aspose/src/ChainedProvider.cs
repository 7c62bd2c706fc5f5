/*
 * Turns a ChainedProvider or DataSource into a ChainedProvider and builds chain results. Build
 * joins the stages from vmethod_0 and method_3 in that order, while ResolveChain builds only
 * method_3's stage.
 */
using System;

internal sealed partial class ChainedProvider
	: ParseOptions
{
    public ChainedProvider(SourceContext class5051_1, Stage class5034_1) : base(class5051_1, class5034_1) {
    }

    public static ChainedProvider FromObject(
		object obj)
	{
		if (obj is ChainedProvider)
		{
			return (ChainedProvider)obj;
		}

        // A null argument or any other type throws, and the message names the type.
        if (!(obj is DataSource))
        {
            throw new ArgumentException("Unknown object in factory: " + (obj == null ? "null" : obj.GetType().FullName), "obj");
        }

        return new ChainedProvider((DataSource)obj);
	}

	public ChainResult ResolveChain()
	{
	    return method_3().Build();
	}

	public override ChainResult Build()
	{
		return new StageChain(new Stage[]{ vmethod_0(), method_3() });
	}
}
