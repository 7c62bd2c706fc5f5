/*
 * Handles RTF bookmark and annotation range groups. GetHandler claims the four start and end
 * element kinds, so the token, flag and value callbacks for those groups come back to this
 * instance. HandleToken creates a start or end node and passes it to method_2 (method_32 for
 * starts, method_33 for ends). Later flags set column values on the current start. A value either
 * goes to method_16 with the current start, or links the current end to a start found by name. The
 * node fields are set only in HandleToken, so it must run before flags or values in the same
 * group.
 */
using System;

internal sealed partial class BookmarkHandler : Class1899
{
	internal BookmarkHandler(ParserContext context) : base(context)
	{
	}

	internal override void HandleToken(RtfToken token)
	{
		switch (base.method_0().method_1())
		{
		case TokenKind.BookmarkStart:
			// The start is built with zero, empty strings and DateTime.MinValue, and each new
			// group replaces the previous node in this field.
			this.bookmarkStart = new Class5476(base.method_1(), 0, string.Empty, string.Empty, DateTime.MinValue);
			base.method_2().method_32(this.bookmarkStart);
			break;
		case TokenKind.BookmarkEnd:
			this.bookmarkEnd = new Class5473(base.method_1(), 0);
			base.method_2().method_33(this.bookmarkEnd);
			break;
		case TokenKind.AnnotationStart:
			this.annotationStart = new Class5475(base.method_1(), 0, string.Empty, string.Empty, DateTime.MinValue);
			base.method_2().method_32(this.annotationStart);
			break;
		case TokenKind.AnnotationEnd:
			this.annotationEnd = new Class5472(base.method_1(), 0);
			base.method_2().method_33(this.annotationEnd);
			break;
		default:
			base.HandleToken(token);
			break;
		}
	}

	internal override void HandleFlag(RtfToken token)
	{
		switch (base.method_0().method_1())
		{
		case TokenKind.BookmarkStart:
			// Flags inside a start group go only to ApplyColumnFlags, so unrecognised flags there
			// are dropped rather than passed to the base handler.
			ApplyColumnFlags(token, this.bookmarkStart);
			return;
		case TokenKind.AnnotationStart:
			ApplyColumnFlags(token, this.annotationStart);
			return;
		}
		base.HandleFlag(token);
	}

	/// <summary>
	/// Passes the control word's numeric parameter to method_41 for \bkmkcolf or to method_43 for
	/// \bkmkcoll; other words, or a null name, change nothing.
	/// </summary>
	private static void ApplyColumnFlags(RtfToken token, Class5474 rangeStart)
	{
		string text;
		if ((text = token.method_9()) != null)
		{
			if (text == "\\bkmkcolf")
			{
				rangeStart.method_41(token.method_28());
				return;
			}
			if (text == "\\bkmkcoll")
			{
				rangeStart.method_43(token.method_28());
				return;
			}
		}
	}

	/// <summary>
	/// Looks up the start of the given kind by name. If no start is found, the end stays unlinked
	/// and no error is raised.
	/// </summary>
	private void LinkRangeEnd(string name, Class5471 rangeEnd, Enum22 kind)
	{
		Class5474 rangeStart;
		rangeStart = Class5398.smethod_1(base.method_1(), name, kind);
		if (rangeStart != null)
		{
			rangeEnd.method_31(rangeStart.method_30());
		}
	}

	internal override void HandleValue(RtfToken token)
	{
		switch (base.method_0().method_1())
		{
		case TokenKind.BookmarkStart:
			this.method_16(token.method_26(), this.bookmarkStart);
			return;
		case TokenKind.BookmarkEnd:
			this.LinkRangeEnd(token.method_26(), this.bookmarkEnd, Enum22.Bookmark);
			return;
		case TokenKind.AnnotationStart:
			this.method_16(token.method_26(), this.annotationStart);
			return;
		case TokenKind.AnnotationEnd:
			this.LinkRangeEnd(token.method_26(), this.annotationEnd, Enum22.Comment);
			return;
		default:
			base.HandleValue(token);
			return;
		}
	}

	internal override DocumentHandlerBase GetHandler(ElementToken element)
	{
		switch (element.method_1())
		{
		case TokenKind.BookmarkStart:
		case TokenKind.BookmarkEnd:
		case TokenKind.AnnotationStart:
		case TokenKind.AnnotationEnd:
			return this;
		}
		return base.GetHandler(element);
	}

	private Class5474 bookmarkStart;

	private Class5471 bookmarkEnd;

	private Class5474 annotationStart;

	private Class5471 annotationEnd;
}
