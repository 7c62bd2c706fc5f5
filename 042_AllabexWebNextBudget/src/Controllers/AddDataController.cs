/*
 * Serves web endpoints for a document's additional properties: an OKATO lookup for a
 * comma-separated list of links, an edit schema built from the property schema, and saving
 * property values. Each call goes through a proxy's ExecuteAsync and passes the request's
 * cancellation token to both the proxy and the adapter method. Before saving, the save endpoint
 * sends an EDS_DELETE service-module call when the identifier's CheckUseEds is false.
 */
using Autofac;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto.Request;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers
{
    public class AddDataController : BaseAdapterController<AdditionalPropsAdapter>
    {
        private readonly IProxy<DocExttraAttrAdapter> _docExttraAttrProxy;
        private readonly DocumentEditSchemaAdapter _documentEditSchemaAdapter;
        private readonly IProxy<ServiceModuleAdapter> _serviceModuleProxy;

        public AddDataController(
            AdapterControllerDeps<AdditionalPropsAdapter> deps,
            IProxy<DocExttraAttrAdapter> docExttraAttrProxy,
            DocumentEditSchemaAdapter documentEditSchemaAdapter,
            IProxy<ServiceModuleAdapter> serviceModuleProxy) : base(deps)
        {
            _docExttraAttrProxy = docExttraAttrProxy;
            _documentEditSchemaAdapter = documentEditSchemaAdapter;
            _serviceModuleProxy = serviceModuleProxy;
        }

        /// <summary>
        /// The request body carries all links as one comma-joined string.
        /// </summary>
        public class LinksRequestDto
        {
            [JsonProperty]
            public string links { get; set; }
        }

        public async Task<ActionResult<DataSet>> GetOKATO([FromBody]LinksRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();

            // Split keeps empty entries and spaces, so "a,,b" becomes three links and the middle
            // one is empty.
            var links = requestDto.links.Split(',').ToList();

            DataSet res = (await _docExttraAttrProxy.ExecuteAsync(a => a.GetOKATO(links, cancellationToken), cancellationToken))
                .Data;
            return ActionResult(res);
        }

        public async Task<object> DopRekvizitsSchema([FromBody] SchemaIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
                if (!ModelState.IsValid) return ModelStateError();

                var data = await AdapterProxy.ExecuteAsync(a => a.GetSchemaAsync(requestDto.identifier.ObjectCode, cancellationToken),cancellationToken);
                // Before the schema is built, the first two schema rows are changed to text boxes
                // with FIELD_ALIAS 1. Table 0 must therefore hold at least two rows, or the row
                // indexing throws.
                data.Data.Tables[0].Rows[0]["ASPTYPE"] = "gc_textbox";
                data.Data.Tables[0].Rows[1]["ASPTYPE"] = "gc_textbox";
                data.Data.Tables[0].Rows[0]["FIELD_ALIAS"] = 1;
                data.Data.Tables[0].Rows[1]["FIELD_ALIAS"] = 1;

                var schema = new DocumentEditSchemaOutcome();
                // The builder writes its result into the schema object passed to it.
                await _documentEditSchemaAdapter.BuildEditSchemaAsync(null, schema, data.Data.Tables[0], cancellationToken);
                // The result is an array of three items: the built schema, an empty placeholder
                // object, and the second table from the raw schema data.
                return new object[]
                {
                    schema,
                    new object(),
                    data.Data.Tables[1]
                };
        }

        public async Task<ActionResult<QueryResult>> SaveAdditionalProps([FromBody]SignIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();
            
            // The EDS_DELETE call uses the same object code and links, and it finishes before the
            // save starts.
            if (!requestDto.identifier.CheckUseEds)
            {
                await _serviceModuleProxy.ExecuteAsync(a => a.ServiceModuleAsync(new ServiceModuleIdentifier()
                {
                    ObjectCode = requestDto.identifier.ObjectCode,
                    Links = requestDto.identifier.Links,
                    Mode = "EDS_DELETE"
                }, cancellationToken), cancellationToken);
            }

            var res = await AdapterProxy.ExecuteAsync(a => a.SaveAdditionalPropsAsync(requestDto.identifier.ObjectCode, requestDto.identifier.Links, requestDto.identifier.ObjectParameters, cancellationToken), cancellationToken);
            // The QueryResult is implicitly wrapped as the action result.
            return res;
        }
    }
}
