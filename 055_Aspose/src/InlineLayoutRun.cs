/// <summary>
/// Places appended items left to right, each at the run's method_7().X plus the running method_2()
/// total, which then grows by the item's method_7(); method_4 keeps the largest method_8().
/// CreateNextRun picks a block or inline run at x 0, spacing below vmethod_6().Bottom. AlignCenter
/// passes half the leftover width to method_0: for example, width 100 with total 60 gives 20.
/// </summary>
internal sealed class InlineLayoutRun : LayoutGroup
{
	public InlineLayoutRun(System.Drawing.PointF location, System.Drawing.SizeF size)
		: base(location, size)
	{
	}

	public override void AppendItem(LayoutItem item)
	{
		System.Drawing.PointF pointF = method_7();
		float x = pointF.X + method_2();
		item.method_5(new System.Drawing.PointF(x, method_7().Y));
		method_6().Add(item);
		method_3(method_2() + item.method_7());
		method_5(System.Math.Max(method_4(), item.method_8()));
	}

	public override LayoutLine CreateNextRun(bool blockRun, float spacing)
	{
		if (blockRun)
		{
			return new BlockLayoutRun(new System.Drawing.PointF(0f, vmethod_6().Bottom + spacing), method_8());
		}
		return new InlineLayoutRun(new System.Drawing.PointF(0f, vmethod_6().Bottom + spacing), method_8());
	}

	public override void AlignCenter(float availableWidth)
	{
		float num = (availableWidth - method_2()) / 2f;
		method_0(num);
	}
}
