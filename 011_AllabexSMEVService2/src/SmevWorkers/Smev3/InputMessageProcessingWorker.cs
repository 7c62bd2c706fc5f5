/*
 * Takes one inbound SMEV 3 message from the transport and processes its body according to its
 * kind, then records a resulting state on that message. If the context names a specific message
 * link, that message is requested; otherwise the transport supplies the next one. Requests and
 * data responses go through the XML format manager. Status responses are simply accepted, and
 * reject-type responses get an info type copied from the linked outgoing record. Every parse
 * outcome maps to either an Error or a NotSend state with a note, and any exception also records
 * an error state before it is rethrown.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.WS.Smev3.Wrapper;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    /// <summary>
    /// Обработка сообщения (разбор тела сообщения).
    /// </summary>
    public class InputMessageProcessingWorker : DbWorker<InputMessageProcessingWorkerDeps, InputMessageProcessingContext>
    {
        #region Public methods

        public InputMessageProcessingWorker(InputMessageProcessingWorkerDeps deps, InputMessageProcessingContext context) : base(deps, context)
        {
        }

        #endregion

        #region Protected properties

        protected override string Name => "Обработка входящих сообщений";

        #endregion

        #region Protected methods

        protected override string GetLogStorePath()
        {
            // Each connection string gets its own log folder, for example
            // LogStorePath/Main/Smev3/InputMessageProcessing when DbConnectionStringName is Main.
            return Path.Combine(Context.LogStorePath, Context.DbConnectionStringName, "Smev3", "InputMessageProcessing");
        }

        protected override async Task<bool> InternalWorkAsync(CancellationToken ct)
        {
            return await InputMessageProcessingAsync(ct).ConfigureAwait(false);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Обработка входящего сообщения СМЭВ.
        /// </summary>
        /// <returns>true - обработка сообщения выполнена; false - обработка сообщения не выполнена, нет входящего сообщения.</returns>
        private async Task<bool> InputMessageProcessingAsync(CancellationToken cancellationToken)
        {
            Logger.NewLine();
            Smev3Transport transport = GetSmev3Transport();
            var message = await transport.GetInputMessageAsync(Context.InputMessageLink, cancellationToken).ConfigureAwait(false);
            // A null message returns false right away, and the transport is not asked to change
            // any state.
            if (message == null)
            {
                Logger.Info("Нет входящих сообщений.");
                EmptyLog = true;
                return false;
            }
            Logger.Info(@$"Принято к обработке входящее сообщение с идентификатором {message.Link}.");
            // Everything from parsing to state mapping sits inside this try, so a parse exception
            // or an unexpected enum value lands in the catch below.
            try
            {
                var result = await ParseInputMessageAsync(message, transport, cancellationToken).ConfigureAwait(false);

                // FormatNotFound, Fail and NotSupported all become Error, each with its own
                // default text in front of the parser's note. Only Successful moves the message to
                // NotSend.
                switch (result.Result)
                {
                    case XmlProcessingResult.FormatNotFound:
                        await transport.SetStateAsync(message.Link, Smev3State.Error, result.GetNote("Не удалось определить формат сообщения."), cancellationToken).ConfigureAwait(false); break;
                    case XmlProcessingResult.Fail:
                        await transport.SetStateAsync(message.Link, Smev3State.Error, result.GetNote("Ошибка при обработке сообщения."), cancellationToken).ConfigureAwait(false); break;
                    case XmlProcessingResult.NotSupported:
                        await transport.SetStateAsync(message.Link, Smev3State.Error, result.GetNote("Формат не поддерживается."), cancellationToken).ConfigureAwait(false); break;
                    case XmlProcessingResult.Successful:
                        await transport.SetStateAsync(message.Link, Smev3State.NotSend, result.GetNote(null), cancellationToken).ConfigureAwait(false); break;
                    default:
                        throw new UnexpectedEnumValueException<XmlProcessingResult>(result.Result);
                }
                // The result is true only when no specific link was requested. When the context
                // targets one message, a successful pass still returns false.
                return !Context.InputMessageLink.HasValue;
            }
            catch (Exception except)
            {
                // The error state is stored on the message first, and then the exception is
                // rethrown to the caller.
                await transport.SetStateAsync(message.Link, except, "Ошибка при обработке сообщения.", cancellationToken).ConfigureAwait(false);
                throw;
            }
        }

        private async Task<ParseInputMessageResult> ParseInputMessageAsync(Smev3InputMessage message, Smev3Transport transport, CancellationToken cancellationToken)
        {
            return message.Type switch
            {
                Smev3InputMessageType.Request => await ParseInputMessageProcessingAsync(message, cancellationToken).ConfigureAwait(false),
                Smev3InputMessageType.Response => await ParseInputMessageResponseAsync(message, transport, cancellationToken).ConfigureAwait(false),
                _ => throw new UnexpectedEnumValueException<Smev3InputMessageType>(message.Type),
            };
        }

        private async Task<ParseInputMessageResult> ParseInputMessageResponseAsync(Smev3InputMessage message, Smev3Transport transport, CancellationToken cancellationToken)
        {
            // A message that has the outgoing-link columns but neither an outgoing request link
            // nor an outgoing response link is marked with info type None and counted as
            // successful, so it is not parsed at all.
            if (message.HasLinkOutColumns && !message.LinkOutRequest.HasValue && !message.LinkOutResponse.HasValue)
            {
                await transport.SetInfoTypeAsync(message.Link, Smev3InfoType.None, cancellationToken).ConfigureAwait(false);
                return new ParseInputMessageResult() { Result = XmlProcessingResult.Successful, Note = "Нет исходящего запроса или ответа." };
            }
                
            // Reject, ApsReject and Unknown share one handler. A missing response type is a Fail
            // rather than an exception, so it ends up as an Error state with the note below.
            return message.ResponseType switch
            {
                Smev3ResponseType.Status => await ParseInputMessageStatusAsync(message, cancellationToken).ConfigureAwait(false),
                Smev3ResponseType.ApsReject or Smev3ResponseType.Reject or Smev3ResponseType.Unknown => await ParseInputMessageApsRejectAsync(message, transport, cancellationToken).ConfigureAwait(false),
                Smev3ResponseType.Data => await ParseInputMessageProcessingAsync(message, cancellationToken).ConfigureAwait(false),
                null => new ParseInputMessageResult() { Result = XmlProcessingResult.Fail, Note = "Отсутствует тип входящего сообщения." },
                _ => throw new UnexpectedEnumValueException<Smev3ResponseType>(message.ResponseType.Value)
            };
        }

        private async Task<ParseInputMessageResult> ParseInputMessageApsRejectAsync(Smev3InputMessage message, Smev3Transport transport, CancellationToken cancellationToken)
        {
            // The info type is written to the message before Successful is returned. If reading
            // the code throws, nothing is written and the caller's catch records the error.
            var outInfoType = GetOutInfoType(message);
            await transport.SetInfoTypeAsync(message.Link, outInfoType, cancellationToken).ConfigureAwait(false);
            return new ParseInputMessageResult() { Result = XmlProcessingResult.Successful };
        }

        private static Smev3InfoType GetOutInfoType(Smev3InputMessage message)
        {
            // The outgoing request's code wins. The response's code is used only when the
            // request's code is null, empty or whitespace, and if both are blank the result is
            // None.
            var infoTypeCode = message.OutRequestInfoTypeCode;
            if (string.IsNullOrWhiteSpace(infoTypeCode))
            {
                infoTypeCode = message.OutResponseInfoTypeCode;
            }

            if (string.IsNullOrWhiteSpace(infoTypeCode))
            {
                return Smev3InfoType.None;
            }

            // Parsing ignores case. For example, a code whose letters match an enum member in a
            // different case still resolves to that member, while a code matching no member
            // throws.
            if (Enum.TryParse(infoTypeCode, true, out Smev3InfoType result))
            {
                return result;
            }
            else
            {
                throw new Exception($"Входящая заявка {message.Link}. Не удалось определить значение формата кода \"{infoTypeCode}\".");
            }
        }

        private async Task<ParseInputMessageResult> ParseInputMessageStatusAsync(Smev3InputMessage message, CancellationToken cancellationToken)
        {
            // Status responses carry no body to parse, so they are always reported as successful
            // with no note.
            var result = new ParseInputMessageResult() { Result = XmlProcessingResult.Successful };

            return await Task.FromResult(result);
        }

        private async Task<ParseInputMessageResult> ParseInputMessageProcessingAsync(Smev3InputMessage message, CancellationToken cancellationToken)
        {
            // The message itself travels as Tag, and its link is formatted with the invariant
            // culture so the string does not depend on the server locale.
            var processingContext = new XmlProcessingContext()
            {
                Link = message.Link.ToString(System.Globalization.CultureInfo.InvariantCulture),
                СonnectionSettings = GetConnectionSettings(),
                Logger = Logger,
                Tag = message
            };
            var documentProcessing = new XmlDocumentProcessing(Deps.FormatManager, message.MessagePrimaryContent, processingContext);
            var processingResult = await documentProcessing.ProcessingAsync(cancellationToken).ConfigureAwait(false);
            // Only the processing outcome is returned, and Note stays null. The state note for
            // these messages therefore comes from the default texts alone.
            return new ParseInputMessageResult()
            {
                Result = processingResult
            };
        }

        protected Smev3Transport GetSmev3Transport()
        {
            // A new transport is built from the current connection settings on each call.
            return Deps.GetSmev3Transport(GetConnectionSettings());
        }
        #endregion

        /// <summary>
        /// Pairs a processing outcome with an optional detail note that is appended to the state
        /// text.
        /// </summary>
        class ParseInputMessageResult
        {
            public XmlProcessingResult Result { get; set; }
            public string Note { get; set; }

            public string GetNote(string mainNote)
            {
                // The two parts are joined with a space and trimmed. For example, "Formát" plus a
                // null Note gives "Formát", and a null main note plus a null Note gives an empty
                // string, which becomes null.
                string result = (mainNote + " " + Note).Trim();
                return result.Length == 0 ? null : result;
            }
        }
    }
}
