namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Alpha modes by name; callers cast them to <see cref="MonoAlpha"/>, so each has the value of
    /// the MonoAlpha member it stands for.
    /// </summary>
    public enum MonoAlphaModes
    {
        AlphaOpaque = MonoAlpha.Opaque,

        AlphaTransparent = MonoAlpha.Transparent
    }
}
