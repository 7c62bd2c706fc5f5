/// <summary>
/// Three-integer version whose ToString prints "major.minor.build", or "inline" when all three
/// parts equal int.MaxValue as in Maximum. Combine adds part by part and clamps any sum that wraps
/// negative to int.MaxValue, so Maximum combined with 0.0.1 stays Maximum.
/// </summary>
internal sealed class ThreePartVersion : VersionBase
{
	internal ThreePartVersion(int first, int second, int third) : base(first, second, third)
	{
	}
	public override string ToString()
	{
		if (GetMajor() == 2147483647 && GetMinor() == 2147483647 && GetBuild() == 2147483647)
		{
			return "inline";
		}
		return string.Concat(new object[] {
			GetMajor(),
			".",
			GetMinor(),
			".",
			GetBuild()
		});
	}
	internal ThreePartVersion Combine(ThreePartVersion other)
	{
		return new ThreePartVersion(ThreePartVersion.AddSaturating(GetMajor(), other.GetMajor()), ThreePartVersion.AddSaturating(GetMinor(), other.GetMinor()), ThreePartVersion.AddSaturating(GetBuild(), other.GetBuild()));
	}
	private static int AddSaturating(int left, int right)
	{
		int num = left + right;
		if (num >= 0)
		{
			return num;
		}
		return 2147483647;
	}
	internal static readonly ThreePartVersion Maximum = new ThreePartVersion(2147483647, 2147483647, 2147483647);
	internal static ThreePartVersion Zero = new ThreePartVersion(0, 0, 0);
}
