/// <summary>
/// Handles RTF field groups. A Field token calls method_2's method_16, a FieldResult token calls
/// method_17 with null, and the end of a Field group calls method_18. The field flags \flddirty and
/// \fldlock are applied to the current field from method_79. GetHandler keeps the instruction and
/// result here and gives each form-field sub-element a new Class1908 that shares class515_0.
/// </summary>
internal sealed class FieldCodeHandler : Class1899
{
	internal FieldCodeHandler(ParserContext context) : base(context)
	{
	}

	internal override void HandleToken(RtfToken token)
	{
		switch (base.method_0().method_1())
		{
		case TokenKind.Field:
			base.method_2().method_16();
			return;
		case TokenKind.FieldResult:
			base.method_2().method_17(null);
			return;
		default:
			base.HandleToken(token);
			break;
		}
	}

	internal override void HandleEnd()
	{
		if (base.method_0().method_1() == TokenKind.Field)
		{
			base.method_2().method_18();
		}
		else
		{
			base.HandleEnd();
		}
	}

	internal override void HandleFlag(RtfToken token)
	{
		string text;
		if ((text = token.method_9()) != null)
		{
			if (text == "\\flddirty")
			{
				// If method_79 returns null, the flag is consumed without effect and is not passed
				// to the base handler.
				if (base.method_2().method_79() != null)
				{
					base.method_2().method_79().method_42(true);
				}
				return;
			}
			else if (text == "\\fldlock")
			{
				if (base.method_2().method_79() != null)
				{
					base.method_2().method_79().IsLocked = true;
				}
				return;
			}
			else if (text == "\\fldedit" || text == "\\fldpriv")
			{
				// Both flags are passed by their control-word name to class515_0.method_1.
				this.class515_0.method_1(token.method_9());
				return;
			}
		}
		base.HandleFlag(token);
	}

	internal override DocumentHandlerBase GetHandler(ElementToken element)
	{
		switch (element.method_1())
		{
		default:
			return base.GetHandler(element);
		case TokenKind.FormFieldName:
		case TokenKind.FormFieldDefaultText:
		case TokenKind.FormFieldFormat:
		case TokenKind.FormFieldHelpText:
		case TokenKind.FormFieldStatusText:
		case TokenKind.FormFieldEntryMacro:
		case TokenKind.FormFieldExitMacro:
		case TokenKind.FormFieldData:
			return new Class1908(this.class515_0);
		case TokenKind.FieldInstruction:
		case TokenKind.FieldResult:
			return this;
		}
	}
}
