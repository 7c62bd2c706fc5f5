using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.MacroAdapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер, предназначенный для выполнения подбора карточек
    /// </summary>
    public class BindDsController : BaseController<BindDSAdapter>
    {
        ///<inheritdoc />
        public BindDsController(
            IProxy<BindDSAdapter> adapterProxy,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
            : base(adapterProxy, loggerFactory, userSessionAccessor) { }

        /// <summary>
        /// Метод, предназначенный для получения выборки карточек
        /// </summary>
        /// <returns>Возвращает здесь <see cref="DocumentEditOutcome"/></returns>
        public async Task<object> Get([FromBody] BindDsRequestDto request,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            // This is the same object as in the request, so the steps below change it in place
            // before it reaches the adapter.
            BindDSIdentifier identifier = request.identifier;

            //Инициализируем адрес
            if (request.AddInitParams != null)
            {
                // Start-up parameters are applied only when the client sent them. Otherwise the
                // identifier stays as received.
                identifier.Initialize(request.AddInitParams);
            }

            //Если выборка является вариантом группировки,
            //то найдем переданное значение и от него будем
            //создавать строку
            if (!String.IsNullOrEmpty(request.ReportObjectValue))
            {
                // The saved grouping variant arrives as a JSON string and is turned back into a
                // ReportObjectUser.
                ReportObjectUser rou =
                    (ReportObjectUser) JsonConvert.DeserializeObject(request.ReportObjectValue, typeof(ReportObjectUser));

                //Строим строку для группировки
                string xml = ReportUtils.PrepareUserXML(rou, false);

                // Only the part from the first "<nastrs" to the end is kept. For example,
                // "<a><nastrs/></a>" gives x = 3 and leaves "<nastrs/></a>".
                var x = xml.IndexOf("<nastrs", StringComparison.Ordinal);
                xml = xml.Substring(x, xml.Length - x);

                identifier.VariantXML = xml;
            }

            //Если передали пустой список, то приравниваем к null.
            //Чтобы работать по другому алгоритму, а не по алгоритму изменения состояния бокса связи
            if (identifier.Links != null && identifier.Links.Count == 0)
            {
                // An empty list counts as not given. The adapter then follows the null-links path
                // instead of treating it as a link box state change.
                identifier.Links = null;
            }

            //То же самое для Values
            if (identifier.Values != null && identifier.Values.Count == 0)
            {
                // Same rule as for Links: an empty Values list is treated as not given.
                identifier.Values = null;
            }

            // Arguments are built directly from DataSource here rather than through
            // CreateCommandArguments.
            CommandArguments args = new CommandArguments(DataSource);

            var outcome = await AdapterProxy.ExecuteAsync(
                a => a.LoadOutcomeAsync(args, identifier, cancellationToken), cancellationToken);

            return outcome;
        }

        public class BindDsRequestDto
        {
            /// <summary>
            /// Идентификатор выборки
            /// </summary>
            [Required]
            [JsonProperty]
            public BindDSIdentifier identifier;

            /// <summary>
            /// Дополнительные параметры инициализации
            /// </summary>
            [JsonProperty]
            public Dictionary<string, object> AddInitParams;

            /// <summary>
            /// Объект группировки.
            /// </summary>
            [JsonProperty]
            public string ReportObjectValue;
        }

    }
}
