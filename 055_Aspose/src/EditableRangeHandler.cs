/*
 * Handles RTF editable-range groups and the protection user table. GetHandler keeps all three
 * element kinds on this instance. HandleToken creates the start or end node and passes it to
 * method_2 via method_34 or method_35. Flags set columns on the current start, and values name the
 * start, set the end's Id, or go to the user table.
 */
using System;
using Aspose.Words;

internal sealed partial class EditableRangeHandler : Class1899
{
	internal EditableRangeHandler(ParserContext context) : base(context)
	{
	}

	internal override void HandleToken(RtfToken token)
	{
		if (base.method_0().method_1() == TokenKind.EditableRangeStart)
		{
			this.editableRangeStart = new EditableRangeStart(base.method_1());
			base.method_2().method_34(this.editableRangeStart);
		}
		else if (base.method_0().method_1() == TokenKind.EditableRangeEnd)
		{
			this.editableRangeEnd = new EditableRangeEnd(base.method_1());
			base.method_2().method_35(this.editableRangeEnd);
		}
		else
		{
			base.HandleToken(token);
		}
	}

	internal override void HandleFlag(RtfToken token)
	{
		if (base.method_0().method_1() == TokenKind.EditableRangeStart)
		{
			// Flags inside an end group are swallowed: they are neither applied nor passed to the
			// base handler.
			this.ApplyColumnFlag(token);
		}
		else if (base.method_0().method_1() != TokenKind.EditableRangeEnd)
		{
			base.HandleFlag(token);
		}
	}

	/// <summary>
	/// \bkmkcolf passes the token's parameter to method_37 and \bkmkcoll passes it to method_39;
	/// any other flag is ignored.
	/// </summary>
	private void ApplyColumnFlag(RtfToken token)
	{
		string text = token.method_9();
		if (text == "\\bkmkcolf")
		{
			this.editableRangeStart.method_37(token.method_28());
		}
		else if (text == "\\bkmkcoll")
		{
			this.editableRangeStart.method_39(token.method_28());
		}
	}

	/// <summary>
	/// The value must be exactly 16 characters, or ArgumentException is thrown. The reader's
	/// method_1 is called before method_0 yields the int that becomes the end's Id.
	/// </summary>
	private void SetRangeEndId(string value)
	{
		if (value.Length != 16)
		{
			throw new ArgumentException("incorrect EditableRangeEndValue format");
		}
		Class3560 reader = new Class3560(value);
		reader.method_1();
		int num = reader.method_0();
		this.editableRangeEnd.Id = num;
	}

	internal override void HandleValue(RtfToken token)
	{
		switch (base.method_0().method_1())
		{
		case TokenKind.ProtectionUserTable:
			// User-table values go to class515_0's method_11 object instead of to a range node.
			class515_0.method_11().method_0(token.method_26());
			return;
		case TokenKind.EditableRangeStart:
			method_17(token.method_26());
			return;
		case TokenKind.EditableRangeEnd:
			SetRangeEndId(token.method_26());
			return;
		default:
			base.HandleValue(token);
			break;
		}
	}

	internal override DocumentHandlerBase GetHandler(ElementToken element)
	{
		switch (element.method_1())
		{
		case TokenKind.ProtectionUserTable:
		case TokenKind.EditableRangeStart:
		case TokenKind.EditableRangeEnd:
			return this;
		default:
			return base.GetHandler(element);
		}
	}

	private EditableRangeStart editableRangeStart;

	private EditableRangeEnd editableRangeEnd;
}
