using System;

namespace Allabex.ApplicationUpdate.Mono
{
    /// <summary>
    /// An entry of the list of operations that AdminTools keeps in its XML file.
    /// </summary>
    [Serializable]
    public class Operations
    {
    }
}
