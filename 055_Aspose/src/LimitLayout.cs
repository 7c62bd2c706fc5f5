/*
 * Stacks an argument box and a limit box, with the argument first when argumentOnTop is true.
 * AddChild routes Argument and Limit parts and throws for any other kind.
 */
using System;
using Aspose.Words;
using Aspose.Words.Math;

internal class LimitLayout : LayoutStack
{
	private LayoutBox argument;

	private LayoutBox limit;

	private bool argumentFirst;

	internal LimitLayout(OfficeMath officeMath, bool argumentOnTop)
		: base(officeMath)
	{
		argumentFirst = argumentOnTop;
		argument = new LayoutBox(officeMath);
		limit = new LayoutBox(officeMath);
		if (argumentOnTop)
		{
			base.AddChild(argument);
			base.AddChild(limit);
		}
		else
		{
			base.AddChild(limit);
			base.AddChild(argument);
		}
	}

	internal override void AddChild(LayoutBox child)
	{
		switch (child.method_17().method_48().vmethod_17())
		{
		case ElementKind.Argument:
			AddArgument(child);
			break;
		case ElementKind.Limit:
			AddLimit(child);
			break;
		default:
			throw new ArgumentException("Cannot add child of this type to the UpperLimit/LowerLimit element. Only Argument and Limit parts are allowed.");
		}
	}

	internal override void Arrange()
	{
		// Each limit child gets method_0 and then method_4(0.75, 0.75) before base.Arrange runs.
		foreach (LayoutBox element in limit.method_15())
		{
			element.method_0();
			element.method_4(0.75f, 0.75f);
		}
		base.Arrange();
		// With the limit on top, the argument's method_9 value is pushed down by the limit height:
		// a limit 8 high and an argument method_9 of 6 give 14.
		method_10((argumentFirst ? argument.method_9() : (limit.rectangleF_0.Height + argument.method_9())));
	}

	internal void AddArgument(LayoutBox child)
	{
		argument.AddChild(child);
	}

	internal void AddLimit(LayoutBox child)
	{
		limit.AddChild(child);
	}
}
