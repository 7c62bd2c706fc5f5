/// <summary>
/// Receives a ClipRegion through a single SetClip call.
/// </summary>
internal interface IClipTarget
{
	void SetClip(ClipRegion clip);
}
