/*
 * Holds a canvas surface and a transform snapshot captured together under an integer slot id, so
 * ClipState can later restore both; disposing releases only the surface.
 */
using System;

internal sealed class ClipSlot : IDisposable
{
	// Fields
	private readonly ClipRegion2 surface;

	private readonly TransformSnapshot state;

	private readonly int slotId;

	// Constructors
	public ClipSlot(ClipRegion2 surface, TransformSnapshot state, int slotId)
	{
		this.surface = surface;
		this.state = state;
		this.slotId = slotId;
	}

	// Methods
	public void Dispose()
	{
		// A slot may hold no surface, so a null surface is skipped here.
		if (this.surface != null)
		{
			this.surface.Dispose();
		}
	}

	public int GetSlotId()
	{
		return this.slotId;
	}

	public TransformSnapshot GetState()
	{
		return this.state;
	}

	public ClipRegion2 GetSurface()
	{
		return this.surface;
	}
}
