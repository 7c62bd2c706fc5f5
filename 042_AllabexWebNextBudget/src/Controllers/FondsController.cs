/*
 * Loads and saves a single fund link for the data source of the current user session. Each action
 * resolves a FondsModel from that data source on every call. Load reads the model's data while
 * reporting progress through SignalR_Progress. If that data is not empty, Load returns its link
 * together with the rows of a fund-names dictionary fetched through the dictionary proxy. Save
 * writes the given link, or resets the funds when no link is sent.
 */
using Allabex.Budget.DomainModels;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models.Core;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Report;

namespace Allabex.WebNext.Budget.Controllers
{
    public class FondsController : BaseController
    {
        #region Constants

        /// <summary>
        /// These codes select the dictionary whose rows are returned next to the stored link; the
        /// object code and the document code have the same value.
        /// </summary>
        private const string DICT_OBJ_CODE = "DICT_SPRFONDNAMESUNI";
        private const string DICT_PROP_CODE = "DEFAULT_VALUE_SINGLE_REFER";
        private const string DICT_DOC_CODE = "DICT_SPRFONDNAMESUNI";

        #endregion

        #region IoC

        private IProxy<DictionaryAdapter> DictProxy { get; set; }
        private ModelProvider<FondsModel> ModelProvider { get; set; }
        private readonly IUserSessionAccessor m_userSessionAccessor;

        public FondsController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, IProxy<DictionaryAdapter> dictProxy, ModelProvider<FondsModel> modelProvider)
            : base(loggerFactory, userSessionAccessor)
        {
            DictProxy = dictProxy;
            ModelProvider = modelProvider;
            m_userSessionAccessor = userSessionAccessor;
        }

        #endregion

        /// <summary>
        /// When the model's data is empty, isAvailable is false and both link and list stay null,
        /// so the dictionary is not queried.
        /// </summary>
        public async Task<ActionResult<FondsOutcomeDto>> Load(CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            var model = ModelProvider.ResolveModel(m_userSessionAccessor.UserSession.DataSource, cancellationToken: cancellationToken);

            FondsOutcomeDto responseDto = new();
            var source = await model.GetDataAsync(SignalR_Progress, cancellationToken);
            responseDto.isAvailable = !source.IsEmpty;
            if (responseDto.isAvailable)
            {
                responseDto.link = source.Link;

                // The identifier is built on every call from the constants above, with only the
                // document code set in its filter.
                var dictIndentifier = new DictionaryIdentifier
                {
                    ObjectCode = DICT_OBJ_CODE,
                    PropCode = DICT_PROP_CODE,
                    User = 0,
                    FilterData = new DictionaryFilterData() { DocCode = DICT_DOC_CODE }
                };
                var commandArgs = new CommandArguments(m_userSessionAccessor.UserSession.DataSource);
                var list = await DictProxy.ExecuteAsync(a => a.LoadOutcomeAsync(commandArgs, dictIndentifier, cancellationToken));
                // Only the first table of the returned DataSet goes to the client, and any other
                // tables are dropped.
                responseDto.list = list.Data.Tables[0];
            }
            return responseDto;
        }

        public async Task<ActionResult<QueryResult>> Save([FromBody] SaveFondsRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            var model = ModelProvider.ResolveModel(m_userSessionAccessor.UserSession.DataSource, cancellationToken: cancellationToken);

            // When Utils.IsNullOrEmpty reports the link as empty, the funds are reset instead of
            // saved.
            if (Allabex.Utilities.Utils.IsNullOrEmpty(requestDto.link))
            {
                var res = await model.ResetFondsAsync(cancellationToken);
                return res;
            }

            // The single link is sent as its decimal string in a one-element list, so a link of 42
            // becomes ["42"].
            var result = await model.SaveFondsAsync(new List<string>() {requestDto.link.ToString()}, cancellationToken);
            return result;
        }
    }
}
