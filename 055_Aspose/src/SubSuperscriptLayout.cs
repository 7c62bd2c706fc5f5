/*
 * Places a base box and a stack holding the superscript above the subscript. The stack goes after
 * the base, or before it for PreSubSuperscript. Arrange works out how far each script sits from
 * the base, turns the sum into the stack's row gap, and may call method_4 on the stack.
 */
using Aspose.Words.Math;

internal sealed class SubSuperscriptLayout : LayoutBox
{
	private LayoutBox baseBox;

	private LayoutStack scriptsStack;

	private LayoutBox subscript;

	private LayoutBox superscript;

	internal SubSuperscriptLayout(OfficeMath officeMath)
		: this(officeMath, officeMath.method_48().vmethod_17() == ElementKind.PreSubSuperscript)
	{
	}

	internal SubSuperscriptLayout(OfficeMath officeMath, bool scriptsFirst)
		: base(officeMath)
	{
		baseBox = new LayoutBox(officeMath);
		scriptsStack = new LayoutStack(officeMath);
		subscript = new LayoutBox(officeMath);
		superscript = new LayoutBox(officeMath);
		scriptsStack.AddChild(superscript);
		scriptsStack.AddChild(subscript);
		if (scriptsFirst)
		{
			base.AddChild(scriptsStack);
			base.AddChild(baseBox);
		}
		else
		{
			base.AddChild(baseBox);
			base.AddChild(scriptsStack);
		}
	}

	internal override void AddChild(LayoutBox child)
	{
		switch (child.method_17().method_48().vmethod_17())
		{
		case ElementKind.SubscriptPart:
			subscript.AddChild(child);
			break;
		case ElementKind.SuperscriptPart:
			superscript.AddChild(child);
			break;
		default:
			baseBox.AddChild(child);
			break;
		}
	}

	internal override void Arrange()
	{
		subscript.method_0();
		superscript.method_0();
		baseBox.method_0();
		// Each shift is 0 when AngleUtils.smethod_9 is true for that script's height. A base 10
		// high with method_9 8, a superscript 6 high with method_9 4 and a subscript method_9 of 3
		// give shifts of 6 and -1. The row gap is then 5 when method_18().method_10() is 0.
		float superscriptShift = (AngleUtils.smethod_9(superscript.rectangleF_0.Height) ? 0f : (baseBox.method_9() - (superscript.rectangleF_0.Height - superscript.method_9())));
		float subscriptShift = (AngleUtils.smethod_9(subscript.rectangleF_0.Height) ? 0f : (baseBox.rectangleF_0.Height - baseBox.method_9() - subscript.method_9()));
		superscriptShift += superscript.method_18().method_10();
		scriptsStack.SetRowGap(superscriptShift + subscriptShift);
		// A negative total sets the gap to 0 and also drops the superscript shift, so method_10
		// gets only the superscript height.
		if (scriptsStack.GetRowGap() < 0f)
		{
			scriptsStack.SetRowGap(0f);
			superscriptShift = 0f;
		}
		scriptsStack.method_0();
		scriptsStack.method_10(superscript.rectangleF_0.Height + superscriptShift);
		if (ShouldShrink())
		{
			scriptsStack.method_4(0.75f, 0.75f);
		}
		method_3(scriptsStack);
		method_3(baseBox);
	}

	private bool ShouldShrink()
	{
		// When method_45() is false, only script parts are checked; when it is true, numerator and
		// denominator parts count as well.
		if (!method_17().method_45())
		{
			return method_5(new ElementKind[2]
			{
				ElementKind.SubscriptPart,
				ElementKind.SuperscriptPart
			});
		}
		return method_5(new ElementKind[4]
		{
			ElementKind.Numerator,
			ElementKind.Denominator,
			ElementKind.SubscriptPart,
			ElementKind.SuperscriptPart
		});
	}

	internal override bool IsStretchable()
	{
		return false;
	}
}
