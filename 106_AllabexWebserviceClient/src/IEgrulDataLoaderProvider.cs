namespace Allabex.Webservice.Client;

/// <summary>
/// Gives the loader of the legal-entity register (EGRUL) data of a dictionary, from the source the
/// dictionary is set up with.
/// </summary>
public interface IEgrulDataLoaderProvider
{
    /// <summary>
    /// The loader for the dictionary; null when no source is set up for it.
    /// </summary>
    IEgrulDataLoader GetLoader(string objectCode);
}
