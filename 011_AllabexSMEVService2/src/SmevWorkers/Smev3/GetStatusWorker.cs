/*
 * Polls the SMEV 3 status queue once per run. It requests a status stamped with the current local
 * time and stops on HTTP 4xx or 5xx replies. Otherwise it unwraps the response and copies its
 * message and status fields into a save object, which the transport first stores and then
 * processes.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils;
using Allabex.SMEV.WS.SOAP.Client;
using Allabex.SMEV.WS.Smev3.Client;
using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    public class GetStatusWorker : Smev3Worker
    {
        public GetStatusWorker(Smev3WorkerDeps deps, Smev3WorkerContext context) : base(deps, context)
        {
        }

        protected override string Name => "Получение сообщений из очереди статусов СМЭВ 3";

        protected override string GetLogStorePath()
        {
            // Each connection string name gets its own log folder; on Windows, root D:\Logs and
            // name Main give D:\Logs\Main\Smev3\GetStatus.
            return Path.Combine(Context.LogStorePath, Context.DbConnectionStringName, "Smev3", "GetStatus");
        }

        protected override async Task<bool> InternalWorkAsync(CancellationToken ct)
        {
            var status = await GetStatusAsync(ct).ConfigureAwait(false);

            if (status) return true;

            // A false result from either a network error or an empty unwrap lands here, so both
            // are logged as no answer.
            Logger.Info("Нет ответа.");
            // EmptyLog is set only on this false path; a true result leaves it unchanged.
            EmptyLog = true;
            return false;
        }

        private async Task<bool> GetStatusAsync(CancellationToken ct)
        {
            // This calls the overload taking a timestamp, not this method again, so there is no
            // recursion.
            Smev3Response status = await GetStatusAsync(DateTime.Now, ct).ConfigureAwait(false);
            return await ProcessingSmev3ResponseAsync(status, ct).ConfigureAwait(false);
        }

        private async Task<bool> ProcessingSmev3ResponseAsync(Smev3Response response, CancellationToken ct)
        {
            // The pattern is false when HttpStatus is null, so such responses go on to unwrapping;
            // for example, 503 stops here, while 200 or 302 pass.
            if (response.HttpStatus?.CodeInt is >= 400 and < 600)
            {
                Logger.Error($"Сетевая ошибка. {response.HttpStatus}");
                return false;
            }

            Smev3GetResponseResponse getResponseResponse = Smev3ClientWrapper.GetStatusResponse(response);

            // A null unwrap counts as nothing received and adds no log line of its own here.
            if (getResponseResponse == null)
            {
                return false;
            }

            return await ProcessingGetResponseResponseAsync(getResponseResponse, ct).ConfigureAwait(false);
        }

        private async Task<bool> ProcessingGetResponseResponseAsync(Smev3GetResponseResponse getResponseResponse, CancellationToken ct)
        {
            Smev3Transport transport = GetSmev3Transport();
            Smev3SaveInputResponse responseSave = GetSmev3InResponseSave(getResponseResponse);
            // The same save object goes to both calls, storing before processing; keep this order.
            await transport.InputResponseSaveAsync(responseSave, ct).ConfigureAwait(false);
            await transport.InputResponseProcessingAsync(responseSave, ct).ConfigureAwait(false);
            return true;
        }

        private Smev3SaveInputResponse GetSmev3InResponseSave(Smev3GetResponseResponse getResponseResponse)
        {
            // The environment type comes from the worker's mode, not from the response; every
            // other field is copied unchanged.
            var responseSave = new Smev3SaveInputResponse
            {
                EnvType = ToSmev3EnvType(Context.Mode),
                ResponseType = getResponseResponse.ResponseType,
                MessageId = getResponseResponse.MessageId,
                OriginalMessageId = getResponseResponse.OriginalMessageId,
                ApsOriginalMessageId = getResponseResponse.ApsOriginalMessageId,
                ApsStatusCategory = getResponseResponse.ApsStatusCategory,
                ApsStatusDetails = getResponseResponse.ApsStatusDetails,
                ApsFaultCode = getResponseResponse.ApsFaultCode,
                ApsFaultDescription = getResponseResponse.ApsFaultDescription,
            };

            return responseSave;
        }
    }
}
