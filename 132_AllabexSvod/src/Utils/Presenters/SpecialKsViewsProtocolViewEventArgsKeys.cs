namespace Allabex.Svod.Utils.Presenters
{
    /// <summary>
    /// Keys of the parameters the special (html) views of a report table send with their operations.
    /// </summary>
    public static class SpecialKsViewsProtocolViewEventArgsKeys
    {
        /// <summary>The indexes of the rows the operation is about.</summary>
        public const string ROW_INDEX = "ROW_INDEX";
    }
}
