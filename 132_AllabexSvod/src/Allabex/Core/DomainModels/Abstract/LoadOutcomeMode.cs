namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// How a model loads its outcome (document or list) when its view opens or reloads.
    /// </summary>
    public enum LoadOutcomeMode
    {
        /// <summary>Loaded anew from the database, whatever is kept.</summary>
        Force = 0,

        /// <summary>A new outcome, or the one already open (kept once).</summary>
        NewOrSinglton,

        /// <summary>Loaded again by itself (the list reloads as the data changes).</summary>
        AutoReload,

        /// <summary>Loaded part by part as the user scrolls.</summary>
        Progressive
    }
}
