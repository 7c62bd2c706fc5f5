/*
 * Lays out a function as a one-row, two-column matrix: the name is on the left and the argument on
 * the right, separated by a fifth of method_110(). AddChild routes parts into those two cells and
 * throws for any other kind.
 */
using System;
using Aspose.Words;
using Aspose.Words.Math;

internal sealed class FunctionLayout : MatrixLayout
{
	private LayoutBox functionName;

	private LayoutBox argument;

	internal FunctionLayout(OfficeMath officeMath)
		: base(officeMath, 2)
	{
		functionName = new LayoutBox(officeMath);
		argument = new LayoutBox(officeMath);
		MatrixColumn row = new MatrixColumn(this, officeMath);
		row.AddChild(functionName);
		row.AddChild(argument);
		base.AddChild(row);
		SetColumnGap(officeMath.method_49().method_110() / 5f);
	}

	internal override void AddChild(LayoutBox child)
	{
		switch (child.method_17().method_48().vmethod_17())
		{
		case ElementKind.Argument:
			argument.AddChild(child);
			break;
		case ElementKind.FunctionName:
			functionName.AddChild(child);
			break;
		default:
			throw new ArgumentException("Function element can have only function name and argument parts.");
		}
	}

	protected override void Layout()
	{
		base.Layout();
		// Passes the only row's method_9 value to method_10.
		method_10(((LayoutBox)method_15()[0]).method_9());
	}
}
