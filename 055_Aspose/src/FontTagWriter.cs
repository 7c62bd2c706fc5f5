/// <summary>
/// Writes the RTF character-set tags \loch, \hich and \dbch for one run's fonts and records which
/// character range the run was classified as. WriteFonts stores the run's font info and lets
/// DetermineFontCase pick a case and set scriptKind. It then writes either one tag, or, through
/// WriteFontSwitch, two other tags each followed by a font and then the current tag. GetScriptKind
/// returns the range from the last WriteFonts call, so read it after that call.
/// </summary>
internal sealed class FontTagWriter
{
	private RunFontInfo runFont;

	/// <summary>
	/// Other after construction or ResetScriptKind; otherwise set on every return path of
	/// DetermineFontCase.
	/// </summary>
	private CharacterRange scriptKind;

	private readonly RtfContext context;

	private readonly RtfWriter writer;

	internal FontTagWriter(RtfContext rtfContext)
	{
		ResetScriptKind();
		this.context = rtfContext;
		this.writer = rtfContext.method_12();
	}

	internal void WriteFonts(RunFontInfo fontInfo)
	{
		ResetScriptKind();
		this.runFont = fontInfo;
		switch (DetermineFontCase())
		{
		case FontCase.None:
			break;
		case FontCase.LowAnsiOnly:
			this.writer.method_9("\\loch");
			break;
		case FontCase.HighAnsiOnly:
			this.writer.method_9("\\hich");
			break;
		case FontCase.DoubleByteOnly:
			this.writer.method_9("\\dbch");
			break;
		case FontCase.CurrentLowAnsi:
			this.WriteFontSwitch("\\hich", this.runFont.method_3(), "\\dbch", this.runFont.method_2(), "\\loch");
			break;
		case FontCase.CurrentHighAnsi:
			this.WriteFontSwitch("\\loch", this.runFont.method_1(), "\\dbch", this.runFont.method_2(), "\\hich");
			break;
		case FontCase.CurrentDoubleByte:
			this.WriteFontSwitch("\\loch", this.runFont.method_1(), "\\hich", this.runFont.method_3(), "\\dbch");
			break;
		}
	}

	internal void ResetScriptKind()
	{
		this.scriptKind = CharacterRange.Other;
	}

	/// <summary>
	/// The current tag comes last, after both other tags and their fonts have been written.
	/// </summary>
	private void WriteFontSwitch(string firstTag, string firstFont, string secondTag, string secondFont, string currentTag)
	{
		this.writer.method_9(firstTag);
		RtfTextHelper.smethod_0(this.context, true, firstFont);
		this.writer.method_9(secondTag);
		RtfTextHelper.smethod_0(this.context, true, secondFont);
		this.writer.method_9(currentTag);
	}

	/// <summary>
	/// Check order decides the result: with all three fonts null, the equality test on the next
	/// branch matches first, so the result is None, not DoubleByteOnly.
	/// </summary>
	private FontCase DetermineFontCase()
	{
		if (this.runFont.method_11())
		{
			this.scriptKind = CharacterRange.ComplexScript;
			return FontCase.None;
		}
		if (this.runFont.method_1() == this.runFont.method_3() && (this.runFont.method_2() == null || this.runFont.method_2() == "Times New Roman"))
		{
			this.scriptKind = CharacterRange.Other;
			return FontCase.None;
		}
		if (this.runFont.method_1() == null && this.runFont.method_3() == null)
		{
			this.scriptKind = CharacterRange.FarEast;
			return FontCase.DoubleByteOnly;
		}
		if (this.runFont.method_1() == null && this.runFont.method_2() == null)
		{
			this.scriptKind = CharacterRange.Other;
			return FontCase.HighAnsiOnly;
		}
		if (this.runFont.method_3() == null && this.runFont.method_2() == null)
		{
			this.scriptKind = CharacterRange.Ascii;
			return FontCase.LowAnsiOnly;
		}
		// At most one of the three fonts is null from here on, so method_4 picks which tag is
		// current.
		if (this.runFont.method_4() == CharacterRange.FarEast)
		{
			this.scriptKind = CharacterRange.FarEast;
			return FontCase.CurrentDoubleByte;
		}
		if (this.runFont.method_4() != CharacterRange.ComplexScript && this.runFont.method_3() == null)
		{
			this.scriptKind = CharacterRange.Ascii;
			return FontCase.CurrentLowAnsi;
		}
		// Reached when method_4 is ComplexScript or method_3 is set.
		this.scriptKind = CharacterRange.Other;
		return FontCase.CurrentHighAnsi;
	}

	internal CharacterRange GetScriptKind()
	{
		return this.scriptKind;
	}

	private enum FontCase
	{
		None,
		LowAnsiOnly,
		HighAnsiOnly,
		DoubleByteOnly,
		CurrentLowAnsi,
		CurrentHighAnsi,
		CurrentDoubleByte
	}
}
