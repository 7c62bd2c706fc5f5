/// <summary>
/// Holds one alignment value and nine formatting parts, each read and replaced through its own
/// get/set pair, and any part may be null. Clone gives a new state whose non-null parts are the
/// results of each part's own method rather than the same references, while null parts stay null.
/// </summary>
internal sealed class EntityState : IStyleOptions, IShapeFormat
{
	private ChartFormat language;

	private Position font;

	private Inventory borders;

	private Animation shading;

	private Physics spacing;

	private Audio indent;

	private Script tabs;

	private Health frame;

	private Stats pageSetup;

	/// <summary>
	/// Starts as 255 cast to the enum rather than the enum's zero value, and keeps it until
	/// SetAlignment is called.
	/// </summary>
	private EntityKind alignment = (EntityKind)255;

	public EntityState()
	{
	}

	internal EntityState Clone()
	{
		// MemberwiseClone copies alignment and every reference, so the steps below replace only
		// the parts that are set.
		EntityState clone = (EntityState)MemberwiseClone();
		if (font != null)
		{
			clone.font = font.vmethod_5();
		}
		if (borders != null)
		{
			clone.borders = borders.method_1();
		}
		if (shading != null)
		{
			clone.shading = shading.vmethod_1();
		}
		if (spacing != null)
		{
			clone.spacing = spacing.vmethod_1();
		}
		if (indent != null)
		{
			clone.indent = indent.method_3();
		}
		if (tabs != null)
		{
			clone.tabs = tabs.method_0();
		}
		if (frame != null)
		{
			clone.frame = frame.method_1();
		}
		if (pageSetup != null)
		{
			clone.pageSetup = pageSetup.method_1();
		}
		if (language != null)
		{
			// This part alone goes through a static method on ChartElementBase instead of a method
			// on the part itself.
			clone.language = ChartElementBase.smethod_0(language);
		}
		return clone;
	}

	public Position GetFont()
	{
		return font;
	}

	public void SetFont(Position value)
	{
		font = value;
	}

	public EntityKind GetAlignment()
	{
		return alignment;
	}

	public void SetAlignment(EntityKind value)
	{
		alignment = value;
	}

	public Inventory GetBorders()
	{
		return borders;
	}

	public void SetBorders(Inventory value)
	{
		borders = value;
	}

	public Animation GetShading()
	{
		return shading;
	}

	public void SetShading(Animation value)
	{
		shading = value;
	}

	public Physics GetSpacing()
	{
		return spacing;
	}

	public void SetSpacing(Physics value)
	{
		spacing = value;
	}

	public Audio GetIndent()
	{
		return indent;
	}

	public void SetIndent(Audio value)
	{
		indent = value;
	}

	public Script GetTabs()
	{
		return tabs;
	}

	public void SetTabs(Script value)
	{
		tabs = value;
	}

	public Health GetFrame()
	{
		return frame;
	}

	public void SetFrame(Health value)
	{
		frame = value;
	}

	public Stats GetPageSetup()
	{
		return pageSetup;
	}

	public void SetPageSetup(Stats value)
	{
		pageSetup = value;
	}

	public ChartFormat GetLanguage()
	{
		return language;
	}

	public void SetLanguage(ChartFormat value)
	{
		language = value;
	}
}
