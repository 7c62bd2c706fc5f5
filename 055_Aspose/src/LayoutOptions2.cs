/// <summary>
/// Holds timing and easing settings for a layout effect: flags, start and end curves, acceleration,
/// deceleration, overshoot and an effect type. ReadFrom fills a new instance from a fixed sequence
/// of reader values. Clone copies the stored settings. The HasFlagBit methods each test one bit of
/// the flags.
/// </summary>
internal sealed class LayoutOptions2
{
	public LayoutOptions2()
	{
	}

	/// <summary>
	/// Reads thirteen values in a fixed order and keeps seven of them. The unassigned reads only
	/// advance the reader, so removing or reordering any read shifts every later field. The float
	/// defaults from the initializers are always replaced here.
	/// </summary>
	public static LayoutOptions2 ReadFrom(LegacyRecordReader reader)
	{
		LayoutOptions2 options = new LayoutOptions2();
		reader.ReadInt32();
		options.flags = (TimingFlags)reader.ReadUInt32();
		reader.ReadInt32();
		options.startCurve = (EaseCurve)reader.ReadInt32();
		options.endCurve = (EaseCurve)reader.ReadInt32();
		reader.ReadInt32();
		reader.ReadInt32();
		reader.ReadSingle();
		reader.ReadInt32();
		options.acceleration = reader.ReadSingle();
		options.deceleration = reader.ReadSingle();
		options.overshoot = reader.ReadSingle();
		options.effectType = (EffectType2)reader.ReadInt32();
		return options;
	}

	public LayoutOptions2 Clone()
	{
		// Copies all seven stored fields through their getters, so the result matches the source
		// field for field and can be changed independently of it.
		return new LayoutOptions2
		{
			flags = this.GetFlags(),
			startCurve = this.GetStartCurve(),
			endCurve = this.GetEndCurve(),
			acceleration = this.GetAcceleration(),
			deceleration = this.GetDeceleration(),
			overshoot = this.GetOvershoot(),
			effectType = this.GetEffectType()
		};
	}

	public EaseCurve GetStartCurve()
	{
		return this.startCurve;
	}

	public void SetStartCurve(EaseCurve value)
	{
		this.startCurve = value;
	}

	public EaseCurve GetEndCurve()
	{
		return this.endCurve;
	}

	public void SetEndCurve(EaseCurve value)
	{
		this.endCurve = value;
	}

	public float GetAcceleration()
	{
		return this.acceleration;
	}

	public void SetAcceleration(float value)
	{
		this.acceleration = value;
	}

	public float GetDeceleration()
	{
		return this.deceleration;
	}

	public void SetDeceleration(float value)
	{
		this.deceleration = value;
	}

	public float GetOvershoot()
	{
		return this.overshoot;
	}

	public void SetOvershoot(float value)
	{
		this.overshoot = value;
	}

	public EffectType2 GetEffectType()
	{
		return this.effectType;
	}

	public void SetEffectType(EffectType2 value)
	{
		this.effectType = value;
	}

	public TimingFlags GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(TimingFlags value)
	{
		this.flags = value;
	}

	/// <summary>
	/// Each HasFlagBit method masks one named bit of flags. It returns true when that bit is set,
	/// whatever the other bits hold.
	/// </summary>
	public bool HasFlagBit0()
	{
		return (this.flags & TimingFlags.Bit0) != 0;
	}

	public bool HasFlagBit1()
	{
		return (this.flags & TimingFlags.Bit1) != 0;
	}

	public bool HasFlagBit11()
	{
		return (this.flags & TimingFlags.Bit11) != 0;
	}

	public bool HasFlagBit12()
	{
		return (this.flags & TimingFlags.Bit12) != 0;
	}

	public bool HasFlagBit13()
	{
		return (this.flags & TimingFlags.Bit13) != 0;
	}

	public bool HasFlagBit14()
	{
		return (this.flags & TimingFlags.Bit14) != 0;
	}

	private EaseCurve startCurve;

	private EaseCurve endCurve;

	private TimingFlags flags;

	/// <summary>
	/// These initial values apply to instances built with the constructor rather than ReadFrom, and
	/// also to clones of such instances.
	/// </summary>
	private float acceleration = 0.16666667f;

	private float deceleration = 0.16666667f;

	private float overshoot = 1.03f;

	private EffectType2 effectType = EffectType2.Default;
}
