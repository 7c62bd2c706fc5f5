/// <summary>
/// Places each appended item at x 0 on the run's method_7().Y row and shifts every earlier item
/// right by the new item's method_7(). method_2 sums those values, and method_4 keeps the largest
/// method_8(). CreateNextRun ignores blockRun and always starts an InlineLayoutRun at x 0, spacing
/// below vmethod_6().Bottom.
/// </summary>
internal sealed class BlockLayoutRun : LayoutGroup
{
	public BlockLayoutRun(System.Drawing.PointF location, System.Drawing.SizeF size)
		: base(location, size)
	{
	}

	public override void AppendItem(LayoutItem item)
	{
		item.method_5(new System.Drawing.PointF(0f, method_7().Y));
		foreach (LayoutItem current in method_6())
		{
			current.method_5(current.method_4() + new System.Drawing.SizeF(item.method_7(), 0f));
		}
		method_6().Add(item);
		method_3(method_2() + item.method_7());
		method_5(System.Math.Max(method_4(), item.method_8()));
	}

	public override LayoutLine CreateNextRun(bool blockRun, float spacing)
	{
		return new InlineLayoutRun(new System.Drawing.PointF(0f, vmethod_6().Bottom + spacing), method_8());
	}
}
