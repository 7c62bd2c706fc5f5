/*
 * Presents an OfficeMath node to the renderer as an inline object with fixed flags. The
 * constructor builds the layout box once through MathLayoutBuilder and caches its width and
 * height, which Width and Height then report. Refresh copies the size from that same box again,
 * and the remaining properties return constant values.
 */
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Math;

internal sealed class OfficeMathRenderer : MathRenderer
{
	internal OfficeMathRenderer(OfficeMath officeMath)
	{
		this.officeMath = officeMath;
		this.layoutBox = new MathLayoutBuilder().method_3(this.officeMath);
		this.sizeF_0 = new SizeF(this.layoutBox.rectangleF_0.Width, this.layoutBox.rectangleF_0.Height);
	}

	/// <summary>
	/// Only the cached size changes and the layout box is not rebuilt, so Refresh reports whatever
	/// size the existing box holds now.
	/// </summary>
	internal override void Refresh(RenderContext context)
	{
		if (this.layoutBox != null)
		{
			this.sizeF_0 = new SizeF(this.layoutBox.rectangleF_0.Width, this.layoutBox.rectangleF_0.Height);
		}
	}

	internal override double Height
	{
		get
		{
			return (double)this.sizeF_0.Height;
		}
	}

	internal override double Width
	{
		get
		{
			return (double)this.sizeF_0.Width;
		}
	}

	internal override Node Node
	{
		get
		{
			return this.officeMath;
		}
	}

	internal override bool IsInline
	{
		get
		{
			return true;
		}
	}

	internal override bool IsFloating
	{
		get
		{
			return false;
		}
	}

	internal override bool IsRotated
	{
		get
		{
			return false;
		}
	}

	internal override bool IsHidden
	{
		get
		{
			return false;
		}
	}

	internal override string Caption
	{
		get
		{
			return string.Empty;
		}
	}

	internal override string Tag
	{
		get
		{
			return string.Empty;
		}
	}

	internal override bool IsSelected
	{
		get
		{
			return false;
		}
	}

	internal override bool IsLocked
	{
		get
		{
			return false;
		}
	}

	internal override bool IsDirty
	{
		get
		{
			return false;
		}
	}

	internal LayoutBox GetLayout()
	{
		return this.layoutBox;
	}

	/// <summary>
	/// The paragraph format must be a ParagraphFormat2. Left and Right map directly, while Center,
	/// CenterGroup and every other value give Center.
	/// </summary>
	internal ParagraphAlignment GetAlignment()
	{
		ParagraphFormat2 format = this.officeMath.method_48() as ParagraphFormat2;
		switch (format.method_44())
		{
		case MathAlignment.Center:
		case MathAlignment.CenterGroup:
			break;
		case MathAlignment.Left:
			return ParagraphAlignment.Left;
		case MathAlignment.Right:
			return ParagraphAlignment.Right;
		default:
			return ParagraphAlignment.Center;
		}
		return ParagraphAlignment.Center;
	}

	private readonly LayoutBox layoutBox;

	private readonly OfficeMath officeMath;
}
