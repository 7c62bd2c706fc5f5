/// <summary>
/// Holds up to four optional components, a RowLookup and three others, each created on first
/// request by its getter and replaceable through its setter. The Resolve methods forward a key or
/// provider to the matching component, so calling one creates that component and the holder is no
/// longer empty. Clone returns a new instance when no component exists; otherwise it shallow-copies
/// the holder and swaps each non-null component for the result of that component's vmethod_0.
/// </summary>
internal sealed class Audio {
    private RowLookup rows;

    private SecondComponent second;

    private ThirdComponent third;

    private FourthComponent fourth;

    public Audio() {
    }

    internal Physics ResolveFromFourth(LookupKey key) {
        return GetFourth().method_2(key);
    }

    internal Animation ResolveFromSecond(LookupKey key) {
        return GetSecond().method_2(key);
    }

    internal Row2 ResolveFromFirst(IRowProvider provider) {
        return GetFirst().GetRow(provider);
    }

    internal Audio Clone() {
        // With all four fields null there is nothing to carry over, so a plain new instance
        // matches this one.
        if (IsEmpty()) {
            return new Audio();
        }
        // MemberwiseClone copies the four references as they are; null fields stay null in the
        // copy and are created lazily there.
        Audio result = (Audio)MemberwiseClone();
        if (rows != null) {
            result.SetFirst((RowLookup)rows.vmethod_0());
        }
        if (second != null) {
            result.SetSecond((SecondComponent)second.vmethod_0());
        }
        if (third != null) {
            result.third = (ThirdComponent)third.vmethod_0();
        }
        if (fourth != null) {
            result.SetFourth((FourthComponent)fourth.vmethod_0());
        }
        return result;
    }

    internal RowLookup GetFirst() {
        if (rows == null) {
            rows = new RowLookup();
        }
        return rows;
    }

    internal void SetFirst(RowLookup value) {
        rows = value;
    }

    internal SecondComponent GetSecond() {
        if (second == null) {
            second = new SecondComponent();
        }
        return second;
    }

    internal void SetSecond(SecondComponent value) {
        second = value;
    }

    internal ThirdComponent GetThird() {
        if (third == null) {
            third = new ThirdComponent();
        }
        return third;
    }

    internal void SetThird(ThirdComponent value) {
        third = value;
    }

    internal FourthComponent GetFourth() {
        if (fourth == null) {
            fourth = new FourthComponent();
        }
        return fourth;
    }

    internal void SetFourth(FourthComponent value) {
        fourth = value;
    }

    internal bool IsEmpty() {
        return rows == null && second == null && third == null && fourth == null;
    }
}
