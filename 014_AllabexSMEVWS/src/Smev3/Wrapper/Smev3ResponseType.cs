using System;

namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    /// <summary>
    /// Explicit values keep numbering stable if the enum is stored or serialized.
    /// </summary>
    [Serializable]
    public enum Smev3ResponseType : int
    {
        Response = 1,

        Reject = 2,

        Status = 3,

        APS = 4,

        /// <summary>
        /// No type known for the message.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// A response with data (its primary content): the same as <see cref="Response"/>.
        /// </summary>
        Data = Response,

        /// <summary>
        /// A processing status of SMEV (asynchronous processing status, e.g. a fault): the same as
        /// <see cref="APS"/>.
        /// </summary>
        ApsReject = APS
    }
}
