/*
 * Loads document edit data and stores or reads DataSets in a cache addressed by a client id and
 * key pair.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using System.Data;
using System;

namespace Allabex.WebNext.Core;

public interface IDocumentProvider
{
    Task<DocumentEditOutcome> GetData(DocumentEditIdentifier identifier, string cacheKey, DateTime? modificationTime, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// PutCache and GetCache take the same clientId and key pair, which serves as the address of a
    /// cached DataSet.
    /// </summary>
    Task PutCache(DataSet data, string clientId, string key, CancellationToken cancellationToken = default(CancellationToken));
    Task<DataSet> GetCache(string clientId, string key, CancellationToken cancellationToken = default(CancellationToken));
}
