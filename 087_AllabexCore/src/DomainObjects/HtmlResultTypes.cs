namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Values of <see cref="HtmlResult.Result"/>: the operation passed, passed with a warning to show,
    /// or was refused with the message in the body.
    /// </summary>
    public static class HtmlResultTypes
    {
        public const int Ok = 0;

        public const int Warning = 1;

        public const int Error = 2;
    }
}
