/*
 * Lays out a group character as a LimitLayout. The character from method_44 goes in the argument
 * slot, which comes first unless the element's position is Bottom. Argument-kind children go
 * through AddLimit into the other slot, and any other kind throws.
 */
using System;
using Aspose.Words;
using Aspose.Words.Math;

internal sealed class GroupCharLayout : LimitLayout
{
	internal GroupCharLayout(OfficeMath officeMath)
		: base(officeMath, ((GroupCharElement)(object)officeMath.method_48()).method_46() != VerticalAlignment2.Bottom)
	{
		GroupCharElement groupChar = (GroupCharElement)(object)officeMath.method_48();
		AddArgument(new CharacterRun(officeMath.Document, groupChar.method_44().ToString(), officeMath.method_49()));
	}

	internal override void AddChild(LayoutBox child)
	{
		ElementKind kind = child.method_17().method_48().vmethod_17();
		if (kind != ElementKind.Argument)
		{
			throw new ArgumentException("Cannot add child of this type to Group Char element.");
		}
		AddLimit(child);
	}
}
