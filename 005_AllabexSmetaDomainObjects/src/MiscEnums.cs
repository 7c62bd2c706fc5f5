/*
 * Declares two serializable enums with explicit values: one lists kinds of server object, with
 * None as zero, and one lists script kinds.
 */
using System;

namespace Allabex.Smeta.DomainObjects
{
    [Serializable]
    public enum ServerObjectType
    {
        None = 0,
        StoredProcedure = 1,
        Function = 2,
        View = 3,
        Trigger = 4,
    }

    [Serializable]
    public enum ScriptType
    {
        LocalFile = 0,
        Text = 1,
        StoredProcedure = 2,
        ScriptObject = 3,
    }
}
