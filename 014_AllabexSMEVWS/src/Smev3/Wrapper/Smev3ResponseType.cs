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

        APS = 4
    }
}
