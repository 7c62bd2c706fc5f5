/// <summary>
/// Layout item that renders through the visitor's ruler-item callback and classifies itself from
/// the result of method_25 and its text.
/// </summary>
internal sealed class SpecialNameSpan : LayoutItemBase2 {
	internal SpecialNameSpan(LayoutNode class1170_2) : base(class1170_2) {
	}
	internal SpecialNameSpan(LayoutNode class1170_2, string string_3) : base(class1170_2, string_3) {
	}
	internal override void Accept(RenderVisitor class318_0) {
		class318_0.VisitRulerItem(this);
	}
	internal override bool IsExpressionBased() {
		return (object)method_25() is Expression && ((Expression)(object)method_25()).method_111();
	}
	internal override bool IsPlainWord() {
		// The length check runs before string_0[0] is read, so empty text yields false instead of
		// throwing.
		return method_25().method_32() == 1 && string_0.Length > 0 && !CharacterClassifierBase.smethod_5(string_0[0]);
	}
}
