/// <summary>
/// Gives a parser base three color slots, each wrapping a border line a subclass creates, building
/// the array on first request and reusing it afterwards.
/// </summary>
internal abstract class BorderBase : RuleSetParser {
    private CssColorValue[] slots;
    protected abstract BorderLine CreateFirstSlot();
    protected abstract BorderLine CreateSecondSlot();
    protected abstract BorderLine CreateThirdSlot();
    protected BorderBase(string name) : base(name, false) {
    }
    protected override CssColorValue[] GetSlots() {
        // Once cached, the same array is returned and the three factory methods are not called
        // again.
        if (slots != null) {
            return slots;
        }
        CssColorValue[] created = new CssColorValue[3];
        created[0] = new CssColorValue(CreateFirstSlot(), false);
        created[1] = new CssColorValue(CreateSecondSlot(), false);
        created[2] = new CssColorValue(CreateThirdSlot(), false);
        this.slots = created;
        return slots;
    }
}
