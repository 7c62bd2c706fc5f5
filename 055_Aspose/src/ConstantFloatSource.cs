/// <summary>
/// Returns the float given at construction from every GetValue call.
/// </summary>
internal sealed class ConstantFloatSource : IFloatSource
{
    private readonly float value;

    public ConstantFloatSource(float value)
    {
        this.value = value;
    }

    public float GetValue()
    {
        return this.value;
    }
}
