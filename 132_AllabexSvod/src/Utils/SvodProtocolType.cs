namespace Allabex.Svod.Utils
{
    /// <summary>
    /// The kind of a protocol the screens show as a page (its styles: <see cref="Html.SvodProtocolUtils.GetCssBlock"/>).
    /// </summary>
    public enum SvodProtocolType
    {
        /// <summary>The protocol of a calculation of saved forms (a check of their control sums).</summary>
        SvodCalc
    }
}
