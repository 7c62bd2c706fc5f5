namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Enumeration identifying the way in which an Background image is displayed for an element.
    /// </summary>
    public enum MonoImageBackgroundStyle : int
    {
    /// <summary>
    /// Default is 0, so it is inherited rather than centred.
    /// </summary>
    Default  = 0
    ,Centered = 1
    , Stretched =2
    , Tiled   =3,
    NoStretch
    }
}
