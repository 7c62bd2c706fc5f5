namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Enumeration identifying when links are underlined.
    /// </summary>
    public enum MonoLinkBehavior :int
    {
        /// <summary>
        /// SystemDefault is 0 and defers to the platform setting.
        /// </summary>
        SystemDefault  = 0
        ,AlwaysUnderline =1
        ,HoverUnderline  =2
        ,NeverUnderline  =3
    }
}
