namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// How marking a record of a list affects the marks of the other records.
    /// </summary>
    public enum CheckingMode
    {
        /// <summary>
        /// Unmark the record.
        /// </summary>
        None = 0,

        /// <summary>
        /// Mark only this record.
        /// </summary>
        ThisOne,

        /// <summary>
        /// Turn the mark of the record over.
        /// </summary>
        Invert,

        /// <summary>
        /// Mark the records above, or below, the record.
        /// </summary>
        Above,

        Below,

        /// <summary>
        /// Mark the records from the previously marked one to this one.
        /// </summary>
        ToPrevChecked,

        /// <summary>
        /// Unmark every record.
        /// </summary>
        All,

        /// <summary>
        /// Mark every record of the page, or turn the marks of the page over.
        /// </summary>
        Page,

        PageInverse,

        /// <summary>
        /// Mark the records of the page above, below, or between marked records.
        /// </summary>
        PageAbove,

        PageBelow,

        PageBetween,

        /// <summary>
        /// Take the record's link from the shared links whatever its stamp (Forced), or only the
        /// links whose stamp changed (Soft).
        /// </summary>
        Forced,

        Soft
    }
}
