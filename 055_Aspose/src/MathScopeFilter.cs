/*
 * Represents one math element kind, fixed at construction, and accepts only the nodes that
 * IsMathNode reports as math, while also keeping a settable nesting level.
 */
using System;
using System.Runtime.CompilerServices;
using Aspose.Words;

internal sealed class MathScopeFilter : MathNodeFilterBase
{
	private readonly ElementKind elementKind;

	/// <summary>
	/// The level starts at zero and, once set to a nonzero value, SetNestingLevel can never bring
	/// it back to zero.
	/// </summary>
	private int nestingLevel;

	/// <summary>
	/// Any kind outside the eight listed cases throws InvalidOperationException, so ElementType can
	/// only return one of those eight.
	/// </summary>
	internal MathScopeFilter(ElementKind elementKind)
	{
		switch (elementKind)
		{
		case ElementKind.Degree:
		case ElementKind.Argument:
		case ElementKind.Denominator:
		case ElementKind.Numerator:
		case ElementKind.FunctionName:
		case ElementKind.Limit:
		case ElementKind.SubscriptPart:
		case ElementKind.SuperscriptPart:
			this.elementKind = elementKind;
			return;
		default:
			throw new InvalidOperationException("Please report exception");
		}
	}

	internal override bool Accepts(Node node)
	{
		return MathNodeFilterBase.IsMathNode(node);
	}

	internal int GetNestingLevel()
	{
		return nestingLevel;
	}

	internal void SetNestingLevel(int level)
	{
		// The level is clamped to -2..2, so 5 stores 2 and -7 stores -2, and a clamped zero is
		// ignored.
		int clamped = level < -2 ? -2 : (level > 2 ? 2 : level);
		if (clamped != 0)
		{
			nestingLevel = clamped;
		}
	}

	[SpecialName]
	internal override bool IsCompound()
	{
		return false;
	}

	[SpecialName]
	internal override bool IsEmpty()
	{
		return false;
	}

	[SpecialName]
	internal override ElementKind ElementType()
	{
		return elementKind;
	}
}
