using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Exceptions;
using Allabex.Webservice.Client;

namespace Allabex.Core.DomainModels.Dictionary
{
    /// <summary>
    /// The records of a dictionary loaded from an outside service (the legal-entity register), for
    /// <see cref="GetDictionaryFromServiceModel"/>. Here, in the caller's assembly: the web service
    /// client's types refer to Allabex.Core, so the model's assembly cannot refer to them.
    /// </summary>
    public static class GetDictionaryFromServiceModelExtensions
    {
        /// <summary>
        /// The records found in the service set up for the dictionary by the search code, as the
        /// first table of the outcome.
        /// </summary>
        public static async Task<IRelationalOutcome> GetOutcomeFromServiceAsync(this GetDictionaryFromServiceModel model, string objectCode, string docCode,
            string searchCode, SerializableStringDictionary objectParameters, Allabex.Webservice.Client.ServiceHelper serviceHelper, IEgrulDataLoaderProvider egrulDataLoaderProvider,
            CancellationToken cancellationToken = default)
        {
            var loader = egrulDataLoaderProvider.GetLoader(objectCode)
                ?? throw new SoftException($"Не настроен сервис ЕГРЮЛ для справочника {objectCode}");
            var data = new DataSet();
            data.Tables.Add(await loader.LoadAsync(searchCode, objectParameters, cancellationToken).ConfigureAwait(false));
            return new RelationalOutcome { Data = data };
        }
    }
}
