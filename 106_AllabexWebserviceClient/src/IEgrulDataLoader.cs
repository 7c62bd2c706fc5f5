using System.Data;
using Allabex.Core.Collections;

namespace Allabex.Webservice.Client;

/// <summary>
/// Loads the records of the legal-entity register (EGRUL) found by a search code (INN or OGRN).
/// </summary>
public interface IEgrulDataLoader
{
    /// <summary>
    /// The entities found, one row each; an empty table when none is found.
    /// </summary>
    Task<DataTable> LoadAsync(string searchCode, SerializableStringDictionary parameters, CancellationToken cancellationToken = default);
}
