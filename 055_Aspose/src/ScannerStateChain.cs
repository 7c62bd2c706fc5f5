/// <summary>
/// Sends each RTF token to one of seven handlers that all share one parser context. The active
/// handler is offered the token first. If it declines, the others are tried in a fixed order:
/// paragraph, field, early, middle, border, late, final. The first one that accepts becomes active.
/// For example, if border is active and declines while paragraph accepts, paragraph becomes active
/// and the call returns true.
/// </summary>
internal sealed class ScannerStateChain
{
	internal ScannerStateChain(ParserContext context)
	{
		this.finalHandler = new Class2330(context);
		this.lateHandler = new Class2327(context);
		this.paragraphHandler = new ParagraphPropertyHandler(context);
		this.fieldHandler = new Class2326(context);
		this.middleHandler = new Class2329(context);
		this.earlyHandler = new Class2325(context);
		this.borderHandler = new BorderHandler(context);
		this.activeHandler = this.paragraphHandler;
	}

	internal bool TryHandle(RtfToken token)
	{
		// The call returns false without trying any handler when the chain is blocked or when all
		// seven handlers decline.
		return !this.IsBlocked() && (this.activeHandler.method_0(token) || this.TrySwitchTo(this.paragraphHandler, token) || this.TrySwitchTo(this.fieldHandler, token) || this.TrySwitchTo(this.earlyHandler, token) || this.TrySwitchTo(this.middleHandler, token) || this.TrySwitchTo(this.borderHandler, token) || this.TrySwitchTo(this.lateHandler, token) || this.TrySwitchTo(this.finalHandler, token)) ? true : false;
	}

	internal void ResetFieldRule()
	{
		this.fieldHandler.method_9();
	}

	internal void ResetTextRule()
	{
		this.paragraphHandler.ClearParagraphState();
	}

	/// <summary>
	/// A non-field handler whose method_1 is true holds the chain, so no other handler can take
	/// over.
	/// </summary>
	private bool IsBlocked()
	{
		return this.activeHandler.method_1() && this.activeHandler != this.fieldHandler;
	}

	private bool TrySwitchTo(BaseControlHandler handler, RtfToken token)
	{
		bool result;
		// The active handler has already declined this token, so it is skipped instead of being
		// asked again.
		if (handler == this.activeHandler)
		{
			result = false;
		}
		else if (handler.method_0(token))
		{
			this.activeHandler = handler;
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	private readonly Class2330 finalHandler;

	private readonly Class2327 lateHandler;

	private readonly ParagraphPropertyHandler paragraphHandler;

	private readonly Class2326 fieldHandler;

	private readonly Class2329 middleHandler;

	private readonly Class2325 earlyHandler;

	private readonly BorderHandler borderHandler;

	private BaseControlHandler activeHandler;
}
