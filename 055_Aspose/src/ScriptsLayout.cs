/*
 * Lays out an operator character with upper and lower scripts and its argument. The constructor
 * picks the arrangement once: the scripts stack beside the operator for SubscriptSuperscript or
 * when isInline (method_45) is true, and over and under it otherwise. Arrange must size the
 * argument first, because the operator's size can depend on its height. It then applies method_4
 * to the scripts and sets the stack's method_10 value for the chosen arrangement.
 */
using System.Drawing.Drawing2D;
using Aspose.Words;
using Aspose.Words.Math;

internal sealed class ScriptsLayout : LayoutBox
{
	private LayoutBox upperScript;

	private LayoutBox lowerScript;

	private LayoutBox operatorBox;

	private LayoutStack scriptsStack;

	private LayoutBox argument;

	private ScriptElement element;

	private bool isInline;

	internal ScriptsLayout(OfficeMath officeMath)
		: base(officeMath)
	{
		element = (ScriptElement)(object)officeMath.method_48();
		isInline = officeMath.method_45();
		scriptsStack = new LayoutStack(officeMath);
		upperScript = new LayoutBox(officeMath);
		lowerScript = new LayoutBox(officeMath);
		operatorBox = new LayoutBox(officeMath);
		argument = new LayoutBox(officeMath);
		if (UseSideScripts())
		{
			BuildSideScripts();
		}
		else
		{
			BuildUnderOver();
		}
	}

	internal override void AddChild(LayoutBox child)
	{
		switch (child.method_17().method_48().vmethod_17())
		{
		case ElementKind.SubscriptPart:
			lowerScript.AddChild(child);
			break;
		case ElementKind.SuperscriptPart:
			upperScript.AddChild(child);
			break;
		default:
			// Any kind other than sub- and superscript parts goes to the argument, so this
			// AddChild never throws.
			argument.AddChild(child);
			break;
		}
	}

	internal override void Arrange()
	{
		argument.method_0();
		RunProperties properties = (RunProperties)(object)method_17().method_49().vmethod_15();
		// When method_46() is true, method_111 gets AngleUtils.smethod_6 of the argument height.
		// Otherwise it gets method_110(), doubled when isInline is false.
		if (element.method_46())
		{
			properties.method_111(AngleUtils.smethod_6(argument.rectangleF_0.Height));
		}
		else
		{
			properties.method_111(isInline ? properties.method_110() : (properties.method_110() * 2));
		}
		operatorBox.AddChild(new CharacterRun(method_17().Document, element.method_44().ToString(), properties));
		operatorBox.method_0();
		operatorBox.method_10(operatorBox.rectangleF_0.Height / 2f);
		ShrinkScripts();
		if (UseSideScripts())
		{
			PlaceSideScripts();
		}
		else
		{
			PlaceUnderOver();
		}
		base.Arrange();
	}

	private void BuildUnderOver()
	{
		scriptsStack.AddChild(upperScript);
		scriptsStack.AddChild(operatorBox);
		scriptsStack.AddChild(lowerScript);
		base.AddChild(scriptsStack);
		base.AddChild(argument);
	}

	private void BuildSideScripts()
	{
		scriptsStack.AddChild(upperScript);
		scriptsStack.AddChild(lowerScript);
		base.AddChild(operatorBox);
		base.AddChild(scriptsStack);
		base.AddChild(argument);
	}

	private void PlaceUnderOver()
	{
		scriptsStack.method_0();
		// In under-over form, the upper script's height plus the operator's method_9 value goes to
		// method_10.
		scriptsStack.method_10(upperScript.rectangleF_0.Height + operatorBox.method_9());
	}

	private void PlaceSideScripts()
	{
		// Widens the gap so the scripts span the operator. An operator 20 high, an upper script 8
		// high with method_9 6 and a lower method_9 of 5 give a scriptsGap of 7 and a row gap of
		// 13; a taller pair leaves the gap unchanged.
		float scriptsGap = upperScript.rectangleF_0.Height - upperScript.method_9() + lowerScript.method_9();
		float extraGap = operatorBox.rectangleF_0.Height - scriptsGap;
		if (extraGap > 0f)
		{
			scriptsStack.SetRowGap(extraGap);
		}
		foreach (MatrixColumn item in scriptsStack.method_15())
		{
			item.SetAlignment(MatrixAlignment.Left);
		}
		scriptsStack.method_0();
		scriptsStack.method_10(upperScript.method_9() + operatorBox.rectangleF_0.Height / 2f);
	}

	private void ShrinkScripts()
	{
		foreach (LayoutBox item in upperScript.method_15())
		{
			item.method_0();
			item.method_4(0.75f, 0.75f);
		}
		foreach (LayoutBox item2 in lowerScript.method_15())
		{
			item2.method_0();
			item2.method_4(0.75f, 0.75f);
		}
		upperScript.method_0();
		lowerScript.method_0();
	}

	private bool UseSideScripts()
	{
		switch (element.method_48())
		{
		case ScriptKind.SubscriptSuperscript:
			return true;
		case ScriptKind.UnderOver:
		case ScriptKind.Undefined:
		default:
			return isInline;
		}
	}
}
