namespace Allabex.Core.EOD.Models
{
    /// <summary>
    /// The direction a document transform runs in: import (outer format to the data of the
    /// application) or export, and the steps named after them.
    /// </summary>
    public enum TransformDirection
    {
        Import,

        Export,

        ImportTransform,

        ExportTransform,

        /// <summary>From the application's (native) data to the source document.</summary>
        NativeToSrc,

        /// <summary>An incoming document.</summary>
        In
    }
}
