	/// <summary>
	/// Gathers a shape style's boolean switches, two style slots and six flag holders, and packs
	/// them into one integer. BuildFlagMask sets 8192 for IsCompact. It sets 4096 down to 128 for
	/// EffectFlags, StrokeFlags, ColorFlags, ShadowFlags, FillFlags and ClipFlags, each based on
	/// that holder's method_0 result. It sets 32 down to 1 for IsClipped, IsStroked, IsFilled,
	/// IsDashed, IsHidden and IsClosed. The value 64 is never set, and neither style slot affects
	/// the mask.
	/// </summary>
	internal sealed class StyleFlags
	{
		internal int BuildFlagMask()
		{
			int num = 0;
			num |= (this.IsCompact ? 8192 : 0);
			num |= (this.EffectFlags.method_0() ? 4096 : 0);
			num |= (this.StrokeFlags.method_0() ? 2048 : 0);
			num |= (this.ColorFlags.method_0() ? 1024 : 0);
			num |= (this.ShadowFlags.method_0() ? 512 : 0);
			num |= (this.FillFlags.method_0() ? 256 : 0);
			num |= (this.ClipFlags.method_0() ? 128 : 0);
			num |= (this.IsClipped ? 32 : 0);
			num |= (this.IsStroked ? 16 : 0);
			num |= (this.IsFilled ? 8 : 0);
			num |= (this.IsDashed ? 4 : 0);
			num |= (this.IsHidden ? 2 : 0);
			return num | (this.IsClosed ? 1 : 0);
		}

		internal bool IsCompact;

		internal bool IsClipped;

		internal bool IsStroked;

		internal bool IsFilled;

		internal bool IsDashed;

		internal bool IsClosed;

		internal bool IsHidden;

		internal StyleSlot PrimaryStyle;

		internal StyleSlot SecondaryStyle;

		internal FlagHolder StrokeFlags = new FlagHolder();

		internal FlagHolder EffectFlags = new FlagHolder();

		internal FlagHolder ClipFlags = new FlagHolder();

		internal FlagHolder FillFlags = new FlagHolder();

		internal FlagHolder ShadowFlags = new FlagHolder();

		internal FlagHolder ColorFlags = new FlagHolder();
	}
