/*
 * Keeps the clip and transform state of a page canvas and lets it be saved and restored by slot
 * id. Clip calls turn a rectangle, a stored shape or a stored region into a Region and send it
 * through ApplyClip. ApplyClip maps the region by the current combined transform and then merges
 * it into the canvas with the given CombineMode. Saving pairs the canvas's current surface with a
 * capture of the TransformState. Restoring puts both back, so clip and transform stay in step.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System;

internal sealed class ClipState : IDisposable
{
	// Fields
	private readonly PageHost pageHost;

	private readonly TransformState transformState;

	private readonly RegionFactory regionFactory;

	private GraphicsCanvas canvas;

	private readonly SlotStore slotStore = new SlotStore();

	// Constructors
	public ClipState(PageHost host)
	{
		this.pageHost = host;
		this.transformState = new TransformState(host);
		this.canvas = new GraphicsCanvas(host.method_13().method_17());
		// The region factory gets the same canvas and transform state as this object, so its
		// output follows later transform changes.
		this.regionFactory = new RegionFactory(host.method_13().method_17(), this.canvas, this.transformState);
	}

	// Methods
	public void Dispose()
	{
		if (this.canvas != null)
		{
			this.canvas.Dispose();
		}
		this.canvas = null;
	}

	public void ResetCanvas()
	{
		this.canvas.method_11();
	}

	public void ClipToRect(RectangleF rect, CombineMode combineMode)
	{
		// The Region is used only for this call and is disposed once the canvas has combined it.
		using (Region region = new Region(rect))
		{
			this.ApplyClip(region, combineMode);
		}
	}

	public void ClipToShape(int objectId, CombineMode combineMode)
	{
		// An id that finds no object in the store makes this call do nothing, and the clip stays
		// as it was.
		ChartPathShape shape = (ChartPathShape)this.pageHost.method_10().method_0(objectId);
		if (shape == null)
		{
			return;
		}
		PathBuilder3 builder = new PathBuilder3();
		shape.vmethod_0(builder);
		// The shape writes its outline into the builder, and the resulting path and region are
		// both disposed after the clip is applied.
		using (GraphicsPath graphicsPath = builder.method_0())
		{
			using (Region region = new Region(graphicsPath))
			{
				this.ApplyClip(region, combineMode);
			}
		}
	}

	public void ClipToRegion(int objectId, CombineMode combineMode)
	{
		Region region = (Region)this.pageHost.method_10().method_0(objectId);
		if (region == null)
		{
			return;
		}
		// The region belongs to the object store, so a copy is transformed and disposed instead.
		using (Region copy = region.Clone())
		{
			this.ApplyClip(copy, combineMode);
		}
	}

	private void ApplyClip(Region region, CombineMode combineMode)
	{
		// The region is given in user space and is mapped by the combined matrix (user first, then
		// base) before the canvas combines it.
		using (Matrix matrix = MatrixConverter.smethod_0(this.GetTransform().CombinedMatrix()))
		{
			region.Transform(matrix);
		}
		this.canvas.method_12(region, combineMode);
	}

	public void ResizeCanvas(SizeF size)
	{
		// The size is mapped as a point through the combined matrix, so a scale of 2 turns 100 by
		// 50 into 200 by 100.
		PointF pointF = this.GetTransform().CombinedMatrix().method_4(new PointF(size.Width, size.Height));
		this.canvas.method_13(new SizeF(pointF.X, pointF.Y));
	}

	public void SaveSlot(int slotId)
	{
		ClipSlot item = this.CreateSlot(slotId);
		this.slotStore.method_0(item);
	}

	public void RestoreSlot(int slotId)
	{
		// The slot leaves the store and is disposed once applied, so each saved id can be restored
		// once.
		using (ClipSlot slot = this.slotStore.method_1(slotId))
		{
			this.ApplySlot(slot);
		}
	}

	public void SaveSnapshot(int slotId)
	{
		ClipSlot item = this.CreateSlot(slotId);
		this.slotStore.method_0(item);
	}

	/// <summary>
	/// A missing slot is ignored here instead of being applied.
	/// </summary>
	public void RestoreSlotIfPresent(int slotId)
	{
		ClipSlot slot = this.slotStore.method_1(slotId);
		if (slot != null)
		{
			using (slot)
			{
				this.ApplySlot(slot);
			}
		}
	}

	private ClipSlot CreateSlot(int slotId)
	{
		// The surface from method_8 and the transform capture are taken at the same moment so that
		// a restore brings both back together.
		return new ClipSlot(this.canvas.method_8(), this.transformState.Capture(), slotId);
	}

	private void ApplySlot(ClipSlot slot)
	{
		this.canvas.method_9(slot.GetSurface());
		// The transform is restored after the surface, and Restore also clears the cached combined
		// matrix.
		this.transformState.Restore(slot.GetState());
	}

	public TransformState GetTransform()
	{
		return this.transformState;
	}

	public RegionFactory GetRegionFactory()
	{
		return this.regionFactory;
	}
}
