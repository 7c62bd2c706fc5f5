/*
 * Stores and reads SMEV 3 message records and their attachments through stored procedures and SQL
 * text, on either SQL Server or PostgreSQL. Each public method gets its own client from the
 * factory. Write operations run inside TransactionActionAsync, which commits, or rolls back and
 * rethrows. Several procedures exist in an old and a new signature, so the code first reads the
 * procedure's parameter names from the database catalog and picks the call shape from a marker
 * parameter. That catalog query clears the client's parameter list, so it must run before a call
 * adds its own parameters. Attachments are saved by streaming, in 10 MiB chunks or as one array,
 * then checked by hash; they are read into memory or, above 10 MiB in total, streamed to temporary
 * files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.Utilities;
using Microsoft.Data.SqlClient;
using Npgsql;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// Класс для работы с БД.
    /// </summary>
    public class Smev3TransportAdapter
    {
        /// <summary>
        /// Фабрика подключений к БД.
        /// </summary>
        private readonly KsDbClientFactory m_ksDbClientFactory;

        /// <summary>
        /// Наименование хранимки сохранения вложения.
        /// </summary>
        private const string SMEV3_ATTACHMENT_SAVE = "dbo.smev3_attachment_save";
        /// <summary>
        /// Наименование хранимки смены идентификатора сообщения.
        /// </summary>
        private const string SMEV3_SET_MESSAGE_ID = "dbo.smev3_set_message_id";
        /// <summary>
        /// Наименование хранимки получения вложения.
        /// </summary>
        private const string SMEV3_ATTACHMENT_GET = "dbo.smev3_attachment_get";

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="ksDbClientFactory">Фабрика подключений к БД.</param>
        public Smev3TransportAdapter(KsDbClientFactory ksDbClientFactory)
        {
            // Every public method asks this factory for a new client and disposes it before
            // returning, so no client or connection is shared between calls.
            m_ksDbClientFactory = ksDbClientFactory;
        }

        /// <summary>
        /// Запись в БД исходящего запроса.
        /// </summary>
        public async Task OutputRequestSaveAsync(ConnectionSettings connectionSettings, Smev3SaveOutputRequest requestSave, CancellationToken cancellationToken)
        {
            // The record and its attachments are written in one transaction, so a failure while
            // saving any attachment also rolls back the saved request row.
            await TransactionActionAsync(connectionSettings, async (client, transaction) =>
            {
                await OutputRequestSaveAsync(client, transaction, requestSave).ConfigureAwait(false);
                await AttachmentsSaveAsync(client, transaction, requestSave.Attachments).ConfigureAwait(false);
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Запись в БД исходящего запроса.
        /// </summary>
        private static async Task OutputRequestSaveAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SaveOutputRequest requestSave)
        {
            // Link is sent in both directions: the caller's current value goes in, and the
            // procedure returns the stored row's key, which is written back into requestSave after
            // the call.
            var pLink = client.AddParameter("Link", ParameterDirection.InputOutput, requestSave.Link);
            // The enum is sent by its name as text, not by its numeric value.
            client.AddParameter("InfoType", requestSave.InfoType.ToString());
            client.AddParameter("EnvType", (int)requestSave.EnvType);
            client.AddParameter("ReferenceMessageId", requestSave.ReferenceMessageId);
            client.AddParameter("TransactionCode", requestSave.TransactionCode);
            client.AddParameter("NodeId", requestSave.NodeId);
            client.AddParameter("EOL", requestSave.EOL);
            client.AddParameter("MessagePrimaryContent", requestSave.MessagePrimaryContent);
            // The boolean flag is sent as 0 or 1.
            client.AddParameter("IsTestMessage", Convert.ToInt32(requestSave.IsTestMessage));
            client.AddParameter("LinkDataGroup", requestSave.LinkDataGroup);

            // Parameters are added to the client without ClearParameters first; this relies on the
            // client from TransactionActionAsync being fresh, and the attachment save that follows
            // clears the list itself.
            await client.ExecuteNonQuerySpAsync(transaction, "dbo.smev3_out_request_save").ConfigureAwait(false);

            // Unboxed directly to int, so the procedure has to return a non-null Link.
            requestSave.Link = (int)pLink.Value;
        }

        /// <summary>
        /// Запись в БД исходящего ответа.
        /// </summary>
        public async Task OutputResponseSaveAsync(ConnectionSettings connectionSettings, Smev3SaveOutputResponse responseSave, CancellationToken cancellationToken)
        {
            // Same pattern as the outgoing request: the response row and its attachments are
            // committed or rolled back together.
            await TransactionActionAsync(connectionSettings, async (client, transaction) =>
            {
                await OutputResponseSaveAsync(client, transaction, responseSave).ConfigureAwait(false);
                await AttachmentsSaveAsync(client, transaction, responseSave.Attachments).ConfigureAwait(false);
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Запись в БД исходящего ответа.
        /// </summary>
        private static async Task OutputResponseSaveAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SaveOutputResponse responseSave)
        {
            // InputOutput key, updated in responseSave after the call, as in the request save.
            var pLink = client.AddParameter("Link", ParameterDirection.InputOutput, responseSave.Link);
            client.AddParameter("LinkInRequest", responseSave.LinkInRequest);
            client.AddParameter("ResponseType", (int)responseSave.ResponseType);
            client.AddParameter("MessagePrimaryContent", responseSave.MessagePrimaryContent);
            client.AddParameter("RejectionCode", responseSave.RejectCode);
            client.AddParameter("RejectionDescription", responseSave.RejectDescription);
            client.AddParameter("StatusCode", responseSave.StatusCode);
            client.AddParameter("StatusDescription", responseSave.StatusDescription);
            client.AddParameter("StatusParameter", responseSave.StatusParameter);

            // The procedure must return a non-null Link, because it is unboxed straight to int
            // below.
            await client.ExecuteNonQuerySpAsync(transaction, "dbo.smev3_out_response_save").ConfigureAwait(false);

            responseSave.Link = (int)pLink.Value;
        }

        /// <summary>
        /// Запись в БД входящего ответа.
        /// </summary>
        public async Task InputResponseSaveAsync(ConnectionSettings connectionSettings, Smev3SaveInputResponse responseSave, CancellationToken cancellationToken)
        {
            // The response row and its attachments share one transaction.
            await TransactionActionAsync(connectionSettings, async (client, transaction) =>
            {
                await InputResponseSaveAsync(client, transaction, responseSave).ConfigureAwait(false);
                await AttachmentsSaveAsync(client, transaction, responseSave.Attachments).ConfigureAwait(false);
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Запись в БД входящего ответа.
        /// </summary>
        private static async Task InputResponseSaveAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SaveInputResponse responseSave)
        {
            // Link returns the stored row's key; LinkOutRequest and LinkOutResponse below return
            // keys of related outgoing records.
            var pLink = client.AddParameter("Link", ParameterDirection.InputOutput, responseSave.Link);
            client.AddParameter("EnvType", (int)responseSave.EnvType);
            client.AddParameter("ResponseType", (int)responseSave.ResponseType);
            client.AddParameter("MessageId", responseSave.MessageId);
            client.AddParameter("OriginalMessageId", responseSave.OriginalMessageId);
            client.AddParameter("OriginalTransactionCode", responseSave.OriginalTransactionCode);
            client.AddParameter("ReferenceMessageId", responseSave.ReferenceMessageId);
            client.AddParameter("MessagePrimaryContent", responseSave.MessagePrimaryContent);
            client.AddParameter("RejectionCode", responseSave.RejectionCode);
            client.AddParameter("RejectionDescription", responseSave.RejectionDescription);
            client.AddParameter("StatusCode", responseSave.StatusCode);
            client.AddParameter("StatusDescription", responseSave.StatusDescription);

            // The structured status parameters are serialized into one string and stored as a
            // single parameter; GetResponseToSendAsync reverses this with Deserialize.
            var statusParametersXmlString = Smev3StatusParameters.Serialize(responseSave.StatusParameter);
            client.AddParameter("StatusParameter", statusParametersXmlString);

            client.AddParameter("ApsOriginalMessageId", responseSave.ApsOriginalMessageId);
            client.AddParameter("ApsStatusCategory", responseSave.ApsStatusCategory);
            client.AddParameter("ApsStatusDetails", responseSave.ApsStatusDetails);
            client.AddParameter("ApsFaultCode", responseSave.ApsFaultCode);
            client.AddParameter("ApsFaultDescription", responseSave.ApsFaultDescription);

            // DbType is set explicitly after creation, so these output parameters are typed Int32
            // whatever the initial value passed in.
            var pLinkOutRequest = client.AddParameter("LinkOutRequest", ParameterDirection.Output, responseSave.LinkOutRequest);
            pLinkOutRequest.DbType = DbType.Int32;
            var pLinkOutResponse = client.AddParameter("LinkOutResponse", ParameterDirection.Output, responseSave.LinkOutResponse);
            pLinkOutResponse.DbType = DbType.Int32;

            // All the values are read from the parameter objects only after the procedure call has
            // completed.
            await client.ExecuteNonQuerySpAsync(transaction, "dbo.smev3_in_response_save").ConfigureAwait(false);

            responseSave.Link = (int)pLink.Value;
            // Unlike Link, these two outputs are read as nullable ints instead of being unboxed to
            // int.
            responseSave.LinkOutRequest = pLinkOutRequest.Value.To<int?>();
            responseSave.LinkOutResponse = pLinkOutResponse.Value.To<int?>();
        }

        /// <summary>
        /// Запись в БД входящего запроса.
        /// </summary>
        public async Task InputRequestSaveAsync(ConnectionSettings connectionSettings, Smev3SaveInputRequest requestSave, CancellationToken cancellationToken)
        {
            // The incoming request row and its attachments are saved in one transaction.
            await TransactionActionAsync(connectionSettings, async (client, transaction) =>
            {
                await InputRequestSaveAsync(client, transaction, requestSave).ConfigureAwait(false);
                await AttachmentsSaveAsync(client, transaction, requestSave.Attachments).ConfigureAwait(false);
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Запись в БД входящего запроса.
        /// </summary>
        private static async Task InputRequestSaveAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SaveInputRequest requestSave)
        {
            // InputOutput key, written back into requestSave after the call.
            var pLink = client.AddParameter("Link", ParameterDirection.InputOutput, requestSave.Link);
            client.AddParameter("EnvType", (int)requestSave.EnvType);
            client.AddParameter("MessageId", requestSave.MessageId);
            client.AddParameter("ReferenceMessageId", requestSave.ReferenceMessageId);
            client.AddParameter("TransactionCode", requestSave.TransactionCode);
            client.AddParameter("NodeId", requestSave.NodeId);
            client.AddParameter("EOL", requestSave.EOL);
            client.AddParameter("MessagePrimaryContent", requestSave.MessagePrimaryContent);
            // Converted to 0 or 1, as in the outgoing request save.
            client.AddParameter("IsTestMessage", Convert.ToInt32(requestSave.IsTestMessage));
            client.AddParameter("ReplyTo", requestSave.ReplyTo);

            await client.ExecuteNonQuerySpAsync(transaction, "dbo.smev3_in_request_save").ConfigureAwait(false);

            requestSave.Link = (int)pLink.Value;
        }

        /// <summary>
        /// Сохранить вложения.
        /// </summary>
        public async Task<HtmlResult> AttachmentsSaveAsync(ConnectionSettings connectionSettings, ICollection<Smev3SaveAttachment> attachments, CancellationToken cancellationToken)
        {
            // Public entry for saving attachments on their own, in a separate transaction; it
            // returns whatever the private overload returns.
            return await TransactionActionAsync(connectionSettings, async (client, transaction) => await AttachmentsSaveAsync(client, transaction, attachments).ConfigureAwait(false), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Сохранить вложения.
        /// </summary>
        private static async Task<HtmlResult> AttachmentsSaveAsync(KsDbClientAsync client, DbTransaction transaction, ICollection<Smev3SaveAttachment> attachments)
        {
            // A null or empty collection returns at once and skips the catalog lookup, so no
            // database round trip is made.
            if (attachments == null || attachments.Count == 0)
                return null;

            // The procedure's signature is checked once for the whole batch, and the same flag is
            // then applied to every attachment.
            var isNewVer = await Smev3AttachmentSave_IsNewVer_Async(client, transaction).ConfigureAwait(false);

            foreach (var attachment in attachments)
            {
                await AttachmentSaveAsync(client, transaction, attachment, isNewVer).ConfigureAwait(false);
            }

            // Both exits of this method return null.
            return null;
        }

        /// <summary>
        /// Сохранить вложение.
        /// </summary>
        private static async Task AttachmentSaveAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SaveAttachment attachment, bool isNewVer)
        {
            // isSaved records whether the streaming path ran; if it did not, one of the two
            // array-based paths is used instead.
            bool isSaved = false;
            switch (client.DataSourceType)
            {
                // On SQL Server the data is always streamed.
                case DataSourceTypes.MsSqlServer:
                    await AttachmentSaveDataStreamAsync(client, transaction, attachment, isNewVer).ConfigureAwait(false);
                    isSaved = true;
                    break;
                case DataSourceTypes.PostgreSql:
                    // The version of the loaded Npgsql assembly decides the path: major 7 or
                    // higher streams; version 6 or lower, or an unknown version, falls back to the
                    // array-based save.
                    var npgsqlVersion = typeof(NpgsqlParameter).Assembly.GetName().Version;
                    if (npgsqlVersion != null && npgsqlVersion.Major >= 7) // если Npgsql.dll старого формата (6 или ниже), 
                                                                           // то при передаче потока сразу падает ошибка signature mismatch, в связи с чем используем старый метод, бесполезно конечно...
                    {
                        await AttachmentSaveDataStreamAsync(client, transaction, attachment, isNewVer).ConfigureAwait(false);
                        isSaved = true;
                    }
                    break;
            }

            // Fallback: a new-signature procedure takes the data in 10 MiB chunks, and an old one
            // takes the whole file as a single array.
            if (!isSaved)
            {
                if (isNewVer)
                {
                    await AttachmentSaveDefaultAsync(client, transaction, attachment).ConfigureAwait(false);
                }
                else
                {
                    await AttachmentSaveDefaultOldAsync(client, transaction, attachment).ConfigureAwait(false);
                }
            }

            // Only the new procedure supports the Check mode, so the hash check runs after every
            // save path when isNewVer is true and is skipped otherwise.
            if (isNewVer)
            {
                await AttachmentSaveCheckAsync(client, transaction, attachment).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Сохранить вложение скопом.
        /// </summary>
        private static async Task AttachmentSaveDataStreamAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SaveAttachment attachment, bool isNewVer)
        {
            // Clears whatever parameters the previous attachment or the catalog query left behind.
            client.ClearParameters();

            DbParameter pLink = null;
            // New signature: Mode=Insert, an InputOutput Link that starts as DBNull and returns
            // the new row key, and LinkUp for the parent. Old signature: the parent key goes under
            // the name "Link", and no key is returned.
            if (isNewVer)
            {
                client.AddParameter("Mode", (int)AttachmentSaveMode.Insert);
                pLink = client.AddParameter("Link", ParameterDirection.InputOutput, DBNull.Value);
                client.AddParameter("LinkUp", attachment.LinkUp);
            }
            else
            {
                client.AddParameter("Link", attachment.LinkUp);
            }

            client.AddParameter("UUID", attachment.Uuid);
            client.AddParameter("Name", attachment.FileName);
            // The cast assumes AddParameter returns a ReusableDbParameter wrapper; a placeholder
            // empty array is added first, and the provider parameter inside it is then given the
            // stream.
            ReusableDbParameter pData = (ReusableDbParameter)client.AddParameter("Data", Array.Empty<byte>());

            // The stream stays open until the procedure call has finished, because the provider
            // reads from it while the command executes.
            using (Stream dataStream = attachment.GetFileDataStream())
            {
                SetDataStream(pData.DbParameter, dataStream);

                await client.ExecuteNonQuerySpAsync(transaction, SMEV3_ATTACHMENT_SAVE).ConfigureAwait(false);

                // pLink is only set on the new signature, so attachment.Link stays unchanged on
                // the old one.
                if (pLink != null)
                {
                    attachment.Link = pLink.Value.To<int>();
                }
            }

            // Clears the stream-bound parameters so the next call on this client starts from an
            // empty list.
            client.ClearParameters();
        }

        /// <summary>
        /// Устанавливает параметру поток данных.
        /// </summary>
        /// <param name="parameter">Параметр.</param>
        /// <param name="dataStream">Поток данных.</param>
        private static void SetDataStream(DbParameter parameter, Stream dataStream)
        {
            // Each provider has its own way to accept a stream: both SqlClient variants wrap it in
            // SqlBytes with VarBinary, and Npgsql takes the Stream itself typed as Bytea. Any
            // other parameter type throws.
            switch (parameter)
            {
                case System.Data.SqlClient.SqlParameter sqlParam:
                    sqlParam.SqlDbType = SqlDbType.VarBinary;
                    sqlParam.Value = new SqlBytes(dataStream);
                    break;
                case Microsoft.Data.SqlClient.SqlParameter microsoftSqlParam:
                    microsoftSqlParam.SqlDbType = SqlDbType.VarBinary;
                    microsoftSqlParam.Value = new SqlBytes(dataStream);
                    break;
                case NpgsqlParameter npgsqlParam:
                    npgsqlParam.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Bytea;
                    npgsqlParam.Value = dataStream;
                    break;
                default:
                    throw new UnexpectedValueException($"Неожиданный тип параметра \"{parameter.GetType()}\".");
            }
        }

        /// <summary>
        /// Сохранить вложение по умолчанию.
        /// </summary>
        private static async Task AttachmentSaveDefaultAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SaveAttachment attachment)
        {
            // Chunk size for the chunked save; one buffer is allocated per attachment and reused
            // for every read.
            const int bufferSize = 10 * 1024 * 1024; // 10 MiB
            byte[] buffer = new byte[bufferSize];

            int? link = null;
            using (Stream dataStream = attachment.GetFileDataStream())
            {
                int bytesRead;
                // The condition `|| link == null` forces at least one pass, so an empty file still
                // produces an Insert with a zero-length Data array and gets a Link. Example for a
                // 25 MiB file: reads of 10, 10 and 5 MiB give one Insert and two Appends, then a
                // read of 0 with link set ends the loop.
                while ((bytesRead = await dataStream.ReadAsync(buffer, 0, buffer.Length)) > 0 || link == null)
                {
                    // The first chunk creates the row with Mode=Insert and receives its key; every
                    // later chunk uses Mode=Append against that key.
                    if (link == null)
                    {
                        client.ClearParameters();
                        client.AddParameter("Mode", (int)AttachmentSaveMode.Insert);
                        var pLink = client.AddParameter("Link", ParameterDirection.InputOutput, DBNull.Value);
                        // Typed Int32 explicitly, because its starting value is DBNull.
                        pLink.DbType = DbType.Int32;
                        client.AddParameter("LinkUp", attachment.LinkUp);
                        client.AddParameter("UUID", attachment.Uuid);
                        client.AddParameter("Name", attachment.FileName);
                        byte[] data = GetDataArray(buffer, bytesRead);
                        client.AddParameter("Data", data);

                        await client.ExecuteNonQuerySpAsync(transaction, SMEV3_ATTACHMENT_SAVE).ConfigureAwait(false);

                        // The returned key is kept in link, which switches later loop passes to
                        // Append, and is also stored on the attachment for the hash check.
                        link = pLink.Value.To<int>();
                        attachment.Link = link.Value;
                    }
                    else
                    {
                        client.ClearParameters();
                        client.AddParameter("Mode", (int)AttachmentSaveMode.Append);
                        // Only Mode, Link and Data are sent when appending; the name and UUID were
                        // given with the Insert.
                        client.AddParameter("Link", link);
                        // A read may return fewer bytes than the buffer holds, so only the bytes
                        // actually read are sent.
                        byte[] data = GetDataArray(buffer, bytesRead);
                        client.AddParameter("Data", data);

                        await client.ExecuteNonQuerySpAsync(transaction, SMEV3_ATTACHMENT_SAVE).ConfigureAwait(false);
                    }
                }
            }

            // Leaves the client's parameter list empty for the next attachment.
            client.ClearParameters();
        }

        /// <summary>
        /// Возвращает полный массив данных.
        /// </summary>
        private static byte[] GetDataArray(byte[] buffer, int bytesRead)
        {
            // A full read returns the shared buffer itself without copying. The next read can
            // refill it because the procedure call that used it has already finished. Example:
            // 10485760 bytes read returns the buffer, while 5000 bytes returns a new 5000-byte
            // array.
            if (buffer.Length == bytesRead)
                return buffer;

            byte[] copy = new byte[bytesRead];
            Array.Copy(buffer, copy, copy.Length);
            return copy;
        }

        /// <summary>
        /// Сохранить вложение по умолчанию (старый режим, для ошибки из ПССВ "Значение в элементе «item» не соответствует шаблону.").
        /// </summary>
        private static async Task AttachmentSaveDefaultOldAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SaveAttachment attachment)
        {
            // Old-signature call: the parent key goes under "Link", and the whole file is loaded
            // with GetFileData and sent in one call, with no Mode and no returned key.
            client.ClearParameters();
            client.AddParameter("Link", attachment.LinkUp);
            client.AddParameter("UUID", attachment.Uuid);
            client.AddParameter("Name", attachment.FileName);
            byte[] fileData = attachment.GetFileData();
            client.AddParameter("Data", fileData);

            await client.ExecuteNonQuerySpAsync(transaction, SMEV3_ATTACHMENT_SAVE).ConfigureAwait(false);
        }

        /// <summary>
        /// Сохранить вложение.
        /// </summary>
        public static async Task AttachmentSaveCheckAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SaveAttachment attachment)
        {
            // Check mode reads back the stored hash for attachment.Link, so it depends on a save
            // path having set that key earlier.
            client.ClearParameters();
            client.AddParameter("Mode", (int)AttachmentSaveMode.Check);
            client.AddParameter("Link", attachment.Link);
            DataSet data = await client.ExecuteDataSetSpAsync(transaction, SMEV3_ATTACHMENT_SAVE).ConfigureAwait(false);

            // Reads the first table's first row; the hash type text and the stored hash are kept
            // in SaveCheck whatever the outcome, so a mismatch can be inspected later.
            string hashTypeString = data.GetCellValue(0, 0, "hash_type").To<string>();
            attachment.SaveCheck.HashType = hashTypeString;
            AttachmentSaveHashType? hashType = GetHashType(hashTypeString);
            byte[] hashStoredData = data.GetCellValue(0, 0, "hash").To<byte[]>();
            attachment.SaveCheck.HashStoredData = hashStoredData;
            // Outcome order: an unknown type gives UnknownHashType, a missing stored hash gives
            // NoHashStoredData, otherwise the local and stored hashes are compared byte by byte.
            if (hashType == null)
            {      // В БД хэш-тип отличен от SHA1, SHA512
                attachment.SaveCheck.Result = Smev3SaveAttachmentCheckResult.UnknownHashType;
                return;
            }

            if (hashStoredData == null)
            {       // В БД хэш-данные не заполнены
                attachment.SaveCheck.Result = Smev3SaveAttachmentCheckResult.NoHashStoredData;
                return;
            }

            // Вычислить хэш вложения
            byte[] hashAttachment = await ComputeHashAsync(attachment, hashType.Value);
            attachment.SaveCheck.HashAttachment = hashAttachment;
            // SequenceEqual compares length and each byte, so hashes of different lengths never
            // match.
            bool equal = hashStoredData.SequenceEqual(hashAttachment);
            attachment.SaveCheck.Result = equal ? Smev3SaveAttachmentCheckResult.HashMatched : Smev3SaveAttachmentCheckResult.HashNotMatch;
        }

        /// <summary>
        /// Получить тип хэширования.
        /// </summary>
        private static AttachmentSaveHashType? GetHashType(string hashTypeString)
        {
            // Exact string match: only "SHA1" and "SHA512" are recognized, and anything else,
            // including null, yields null.
            switch (hashTypeString)
            {
                case "SHA1": 
                    return AttachmentSaveHashType.SHA1;
                case "SHA512": 
                    return AttachmentSaveHashType.SHA512;
                default: 
                    return null;
            }
        }

        /// <summary>
        /// Вычислить хэш вложения.
        /// </summary>
        private static async Task<byte[]> ComputeHashAsync(Smev3SaveAttachment attachment, AttachmentSaveHashType hashType)
        {
            // The algorithm and the stream are both disposed when the hash is done, and the whole
            // stream is read to compute it.
            using (HashAlgorithm hashAlgorithm = GetHashAlgorithm(hashType))
            using (Stream dataStream = attachment.GetFileDataStream())
            {
                return await hashAlgorithm.ComputeHashAsync(dataStream).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Создать алгоритм хэширования.
        /// </summary>
        private static HashAlgorithm GetHashAlgorithm(AttachmentSaveHashType hashType)
        {
            // Maps the internal enum to a new algorithm instance; a value outside the two cases
            // throws.
            switch (hashType)
            {
                case AttachmentSaveHashType.SHA1:
                    return SHA1.Create();
                case AttachmentSaveHashType.SHA512:
                    return SHA512.Create();
            }

            throw new UnexpectedEnumValueException<AttachmentSaveHashType>(hashType);
        }

        /// <summary>
        /// Smev3AttachmentSave_IsNewVer_Async.
        /// </summary>
        /// <remarks>
        /// Ммм, приходится как-то определять НОВАЯ ли процедура или ещё СТАРАЯ, т.к. старых процедур уже не будет у клиента, но могут быть старыми .NET-сборки.
        /// 
        /// Можно было бы в коде .NET прямо указать текст вызова процедуры в зависимости у нас версия .NET-сборок или не у нас версия, но это же неправильно и глупо,
        /// т.к. процедура может вызываться ещё и из SSIS-пакетов в которых наверно тоже старый вызов будет, а этот вариант не учитывается тогда.
        /// 
        /// Лучше сделать по другому и анализировать после входа в БД процедуру на наличие определённых параметров и если определённые параметры имеются только, то выполняется НОВЫЙ вариант,
        /// непринципиально .NET или SSIS, а если этих параметров нет, значит, процедура СТАРАЯ.
        /// </remarks>
        private static async Task<bool> Smev3AttachmentSave_IsNewVer_Async(KsDbClientAsync client, DbTransaction transaction)
        {
            // Reads the parameter names of the save procedure from the catalog; this also clears
            // the client's parameters, which is why AttachmentsSaveAsync calls it before any
            // attachment parameters are added.
            List<ProcParam> procParams = await GetProcParamsAsync(client, transaction, SMEV3_ATTACHMENT_SAVE).ConfigureAwait(false);
            // A Mode parameter marks the new signature, the one that takes Insert, Append and
            // Check modes and returns Link.
            return procParams.Any(param => "Mode".EqualsOIC(param.ParamName));
        }

        /// <summary>
        /// Установка состояния запроса.
        /// </summary>
        public async Task SetStateAsync(ConnectionSettings connectionSettings, Smev3SetState state, CancellationToken cancellationToken)
        {
            // Runs the state update in its own transaction.
            await TransactionActionAsync(connectionSettings, async (client, transaction) => await SetStateAsync(client, transaction, state).ConfigureAwait(false), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Установка состояния запроса.
        /// </summary>
        private static async Task SetStateAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SetState state)
        {
            client.AddParameter("Link", state.Link);
            // The state enum is sent as a byte.
            client.AddParameter("State", (byte)state.State);
            client.AddParameter("Message", state.Message);
            client.AddParameter("Note", state.Note);

            // Relies on the fresh client from TransactionActionAsync having no parameters left
            // over.
            await client.ExecuteNonQuerySpAsync(transaction, "dbo.smev3_set_state").ConfigureAwait(false);
        }

        /// <summary>
        /// Установка типа информации запроса.
        /// </summary>
        public async Task SetInfoTypeAsync(ConnectionSettings connectionSettings, Smev3SetInfoType infoType, CancellationToken cancellationToken)
        {
            // Runs the info type update in its own transaction.
            await TransactionActionAsync(connectionSettings, async (client, transaction) => await SetInfoTypeAsync(client, transaction, infoType).ConfigureAwait(false), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Установка типа информации запроса.
        /// </summary>
        private static async Task SetInfoTypeAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SetInfoType infoType)
        {
            client.AddParameter("Link", infoType.Link);
            // Sent by enum name, as in OutputRequestSaveAsync.
            client.AddParameter("InfoType", infoType.InfoType.ToString());

            await client.ExecuteNonQuerySpAsync(transaction, "dbo.smev3_set_info_type").ConfigureAwait(false);
        }

        /// <summary>
        /// Установка идентификатора сообщения.
        /// </summary>
        public async Task<Smev3SetMessageIdResult> SetMessageIdAsync(ConnectionSettings connectionSettings, Smev3SetMessageId messageId, CancellationToken cancellationToken)
        {
            // Runs the message id update in its own transaction and returns the filled result.
            return await TransactionActionAsync(connectionSettings, async (client, transaction) => await SetMessageIdAsync(client, transaction, messageId).ConfigureAwait(false), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Установка идентификатора сообщения.
        /// </summary>
        private static async Task<Smev3SetMessageIdResult> SetMessageIdAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SetMessageId messageId)
        {
            // The result starts out echoing the input; the old and new ids are only filled in when
            // the procedure supports them.
            Smev3SetMessageIdResult result = new Smev3SetMessageIdResult { Link = messageId.Link, MessageId = messageId.MessageId };

            // Must come before the AddParameter calls below, because the catalog query clears the
            // client's parameters and would drop Link and MessageId.
            bool isNewVer = await SetMessageId_IsNewVer_Async(client, transaction).ConfigureAwait(false);

            client.AddParameter("Link", messageId.Link);
            client.AddParameter("MessageId", messageId.MessageId);

            DbParameter pMessageIdOld = null;
            DbParameter pMessageIdNew = null;
            if (isNewVer)
            {
                // Guid.Empty only gives the output parameters their type; the values that count
                // are read after execution.
                pMessageIdOld = client.AddParameter("MessageIdOld", ParameterDirection.Output, Guid.Empty);
                pMessageIdNew = client.AddParameter("MessageIdNew", ParameterDirection.Output, Guid.Empty);
            }

            await client.ExecuteNonQuerySpAsync(transaction, SMEV3_SET_MESSAGE_ID).ConfigureAwait(false);

            // With the old signature, MessageIdOld and MessageIdNew stay unset in the result.
            if (isNewVer)
            {
                result.MessageIdOld = pMessageIdOld.Value.To<Guid?>();
                result.MessageIdNew = pMessageIdNew.Value.To<Guid?>();
            }

            return result;
        }

        /// <summary>
        /// SetMessageId_IsNewVer_Async.
        /// </summary>
        /// <remarks>
        /// По умолчанию считаем, что сборка .NET актуальная, кроме случаев с SSIS-пакетами (вряд ли такие будут в этой хранимке).
        /// </remarks>
        private static async Task<bool> SetMessageId_IsNewVer_Async(KsDbClientAsync client, DbTransaction transaction)
        {
            // A MessageIdNew parameter marks the new signature with the two output ids.
            List<ProcParam> procParams = await GetProcParamsAsync(client, transaction, SMEV3_SET_MESSAGE_ID).ConfigureAwait(false);
            return procParams.Any(param => "MessageIdNew".EqualsOIC(param.ParamName));
        }

        /// <summary>
        /// Установка признака подтверждения.
        /// </summary>
        public async Task SetAckAsync(ConnectionSettings connectionSettings, Smev3SetAck ack, CancellationToken cancellationToken)
        {
            await TransactionActionAsync(connectionSettings, async (client, transaction) => await SetAckAsync(client, transaction, ack).ConfigureAwait(false), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Установка признака подтверждения.
        /// </summary>
        private static async Task SetAckAsync(KsDbClientAsync client, DbTransaction transaction, Smev3SetAck ack)
        {
            client.AddParameter("Link", ack.Link);
            client.AddParameter("Ack", ack.Ack);

            await client.ExecuteNonQuerySpAsync(transaction, "dbo.smev3_set_ack").ConfigureAwait(false);
        }

        /// <summary>
        /// Действие в рамках транзакции.
        /// </summary>
        private async Task TransactionActionAsync(ConnectionSettings connectionSettings, Func<KsDbClientAsync, DbTransaction, Task> actionAsync, CancellationToken cancellationToken)
        {
            // The client and transaction are disposed in reverse order, the transaction first,
            // once the commit or the rethrow is done.
            using (KsDbClientAsync client = await m_ksDbClientFactory.GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false))
            using (DbTransaction transaction = await client.BeginTransactionAsync().ConfigureAwait(false))
            {
                // The exception is only stored inside the catch; the rollback and the rethrow
                // happen after the try block.
                Exception exception = null;
                try
                {
                    await actionAsync(client, transaction).ConfigureAwait(false);
                    // A commit failure is also caught here, so it leads to a rollback attempt as
                    // well.
                    await client.CommitTransactionAsync(transaction).ConfigureAwait(false);
                }
                catch (Exception exc)
                {
                    exception = exc;
                }

                if (exception != null)
                {
                    // If the rollback itself throws, that exception propagates instead of the
                    // captured one.
                    await client.RollbackTransactionAsync(transaction).ConfigureAwait(false);
                    // ExceptionDispatchInfo rethrows the original exception with its original
                    // stack trace, not a new one thrown from here.
                    ExceptionDispatchInfo.Capture(exception).Throw();
                }
            }
        }

        /// <summary>
        /// Действие в рамках транзакции.
        /// </summary>
        private async Task<TResult> TransactionActionAsync<TResult>(ConnectionSettings connectionSettings, Func<KsDbClientAsync, DbTransaction, Task<TResult>> actionAsync, CancellationToken cancellationToken)
        {
            // Same commit-or-rollback flow as the non-generic overload, but it also returns the
            // action's result.
            using (KsDbClientAsync client = await m_ksDbClientFactory.GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false))
            using (DbTransaction transaction = await client.BeginTransactionAsync().ConfigureAwait(false))
            {
                Exception exception = null;
                // Stays default if the action fails; that case never reaches the return because
                // the exception is rethrown.
                TResult result = default;
                try
                {
                    result = await actionAsync(client, transaction).ConfigureAwait(false);
                    await client.CommitTransactionAsync(transaction).ConfigureAwait(false);
                }
                catch (Exception exc)
                {
                    exception = exc;
                }

                if (exception != null)
                {
                    await client.RollbackTransactionAsync(transaction).ConfigureAwait(false);
                    ExceptionDispatchInfo.Capture(exception).Throw();
                }

                return result;
            }
        }

        /// <summary>
        /// Для отправки запроса.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="envType">Окружение.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Запрос для отправки. Если его нет, то null.</returns>
        public async Task<Smev3SendRequest> GetRequestToSendAsync(ConnectionSettings connectionSettings, Smev3EnvType envType, CancellationToken cancellationToken)
        {
            // Read-only call with no transaction.
            using (KsDbClientAsync client = await m_ksDbClientFactory.GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false))
            {
                client.AddParameter("EnvType", (int)envType);

                DataSet data = await client.ExecuteDataSetSpAsync("dbo.smev3_get_request_to_send").ConfigureAwait(false);
                // Anything other than exactly one table holding exactly one row counts as nothing
                // to send and returns null.
                if (data == null || data.Tables.Count != 1 || data.Tables[0].Rows.Count != 1)
                    return null;

                DataRow row = data.Tables[0].Rows[0];
                return new Smev3SendRequest
                {
                    Link = row["link"].To<int>(),
                    EnvType = (Smev3EnvType)row["env_type"].To<byte>(),
                    MessageId = row["message_id"].To<Guid?>(),
                    ReferenceMessageId = row["reference_message_id"].To<Guid?>(),
                    TransactionCode = row["transaction_code"].To<string>(),
                    NodeId = row["node_id"].To<string>(),
                    EOL = row["eol"].To<DateTime?>(),
                    MessagePrimaryContent = row["message_primary_content"].To<string>(),
                    IsTestMessage = row["is_test_message"].To<bool>()
                };
            }
        }

        /// <summary>
        /// Для отправки ответа.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="envType">Окружение.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Ответ для отправки. Если его нет, то null.</returns>
        public async Task<Smev3SendResponse> GetResponseToSendAsync(ConnectionSettings connectionSettings, Smev3EnvType envType, CancellationToken cancellationToken)
        {
            // Read-only, no transaction, and the same single-row rule as for requests.
            using (KsDbClientAsync client = await m_ksDbClientFactory.GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false))
            {
                client.AddParameter("EnvType", (int)envType);

                DataSet data = await client.ExecuteDataSetSpAsync("dbo.smev3_get_response_to_send").ConfigureAwait(false);
                // Zero tables, several tables, or a row count other than one all return null.
                if (data == null || data.Tables.Count != 1 || data.Tables[0].Rows.Count != 1)
                    return null;

                DataRow row = data.Tables[0].Rows[0];
                return new Smev3SendResponse
                {
                    Link = row["link"].To<int>(),
                    EnvType = (Smev3EnvType)row["env_type"].To<byte>(),
                    To = row["to"].To<string>(),
                    MessageId = row["message_id"].To<Guid?>(),
                    ResponseType = (Smev3ResponseType)row["response_type"].To<byte>(),
                    MessagePrimaryContent = row["message_primary_content"].To<string>(),
                    RejectCode = row["rejection_code"].To<string>(),
                    RejectDescription = row["rejection_description"].To<string>(),
                    StatusCode = row["status_code"].To<int?>(),
                    StatusDescription = row["status_description"].To<string>(),
                    StatusParameter = Smev3StatusParameters.Deserialize(row["status_parameter"].To<string>())
                };
            }
        }

        /// <summary>
        /// Получить входящее сообщение.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="linkInputMessage">Ссылка, сообщения. Может быть null (обработка будет последнего в порядке из списка к обработке).</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public async Task<Smev3InputMessage> GetInputMessageAsync(ConnectionSettings connectionSettings, int? linkInputMessage, CancellationToken cancellationToken)
        {
            // No transaction is used for this read.
            using (KsDbClientAsync client = await m_ksDbClientFactory.GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false))
            {
                // When no link is given the parameter is left out completely, and the procedure
                // chooses which message to return.
                if (linkInputMessage != null)
                {
                    client.AddParameter("Link", linkInputMessage.Value);
                }
                DataSet data = await client.ExecuteDataSetSpAsync("dbo.smev3_get_msg_to_processing").ConfigureAwait(false);
                // Unlike the send queries, extra tables are allowed here; only the first table is
                // read, and it must hold exactly one row.
                if (data == null || data.Tables.Count == 0 || data.Tables[0].Rows.Count != 1)
                    return null;

                DataRow row = data.Tables[0].Rows[0];
                // Read as a nullable int first, so a null column gives a null ResponseType instead
                // of a cast failure.
                int? responseType = row["response_type"].To<int?>();

                Smev3InputMessage ack = new Smev3InputMessage
                {
                    Link = row["link"].To<int>(),
                    Type = (Smev3InputMessageType)row["type"].To<byte>(),
                    MessagePrimaryContent = row["message_primary_content"].To<string>(),
                    OriginalMessageID = row["original_message_id"].To<Guid?>(),
                    ResponseType = responseType == null ? null : (Smev3ResponseType?)responseType.Value,
                    RejectionCode = row["rejection_code"].To<string>(),
                    RejectionDescription = row["rejection_description"].To<string>(),
                    StatusCode = row["status_code"].To<int?>(),
                    StatusDescription = row["status_description"].To<string>(),
                    StatusParameter = row["status_parameter"].To<string>(),
                    ApsOriginalMessageID = row["aps_original_message_id"].To<Guid?>(),
                    ApsStatusCategory = row["aps_status_category"].To<string>(),
                    ApsStatusDetails = row["aps_status_details"].To<string>(),
                    ApsFaultCode = row["aps_fault_code"].To<string>(),
                    ApsFaultDescription = row["aps_fault_description"].To<string>(),
                    LinkOutRequest = GetValueSafe(row, "link_out_request").To<int?>(),
                    OutRequestInfoTypeCode = GetValueSafe(row, "out_request_info_type_code").To<string>(),
                    LinkOutResponse = GetValueSafe(row, "link_out_response").To<int?>(),
                    OutResponseInfoTypeCode = GetValueSafe(row, "out_response_info_type_code").To<string>(),
                    HasLinkOutColumns = row.Table.Columns.Contains("link_out_request") && row.Table.Columns.Contains("link_out_response")
                };

                return ack;
            }
        }

        /// <summary>
        /// Получить значение столбца (при отсутствии столбца вернуть null).
        /// </summary>
        private static object GetValueSafe(DataRow row, string columnName)
        {
            // Returns null for an absent column; a present column's value is returned as stored,
            // which may be DBNull.
            return row.Table.Columns.Contains(columnName) ? row[columnName] : null;
        }

        /// <summary>
        /// Обновить наименования вложений.
        /// </summary>
        public async Task UpdateAttachmentNamesAsync(ConnectionSettings connectionSettings, DataTable table, CancellationToken ct)
        {
            // The temporary table and the update share one transaction.
            await TransactionActionAsync(connectionSettings, async (client, transaction) => await UpdateAttachmentNamesAsync(client, transaction, table).ConfigureAwait(false), ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Обновить наименования вложений.
        /// </summary>
        private static async Task UpdateAttachmentNamesAsync(KsDbClientAsync client, DbTransaction transaction, DataTable table)
        {
            // The table is loaded into a temporary table first; the SQL below expects it to be
            // named #attachment_new_name on SQL Server or tmp_attachment_new_name on PostgreSQL,
            // with link and new_name columns.
            await client.CreateTempTableAsync(transaction, table).ConfigureAwait(false);
            // Each provider gets its own UPDATE ... FROM syntax; both set the attachment name from
            // the row with the same link.
            string query = ByDataSourceType(client.ConnectionSettings.DataSourceType
                , () => @"
update a
set name = t.new_name
from dbo.smev3_attachment as a
inner join #attachment_new_name as t on (t.link = a.link);"
                , () => @"
update dbo.smev3_attachment as a
set name = t.new_name
from tmp_attachment_new_name as t
where (a.link = t.link);");

            await client.ExecuteNonQueryTextAsync(transaction, query).ConfigureAwait(false);
        }

        /// <summary>
        /// Получить вложения.
        /// </summary>
        public async Task<Smev3Attachments> GetAttachmentsAsync(ConnectionSettings connectionSettings, int linkUp, CancellationToken cancellationToken)
        {
            // Loads every attachment of the parent fully into memory.
            using (KsDbClientAsync client = await m_ksDbClientFactory.GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false))
            {
                return await GetAttachmentsAsync(client, linkUp).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Получить вложения.
        /// </summary>
        private static async Task<Smev3Attachments> GetAttachmentsAsync(KsDbClientAsync client, int linkUp)
        {
            // The parameter is named LinkUp by the new get procedure and Link by the old one; the
            // catalog query also clears the parameters.
            bool isNewVer = await Smev3AttachmentGet_IsNewVer_Async(client).ConfigureAwait(false);

            client.ClearParameters();
            client.AddParameter(isNewVer ? "LinkUp" : "Link", linkUp);
            DataSet dataSet = await client.ExecuteDataSetSpAsync(SMEV3_ATTACHMENT_GET).ConfigureAwait(false);
            Smev3Attachments attachments = new Smev3Attachments();
            // A result with no table gives an empty collection, not null.
            if (dataSet.Tables.Count == 0)
                return attachments;

            // Each row becomes one attachment with its data held as a byte array.
            foreach (DataRow row in dataSet.Tables[0].Rows.Cast<DataRow>())
            {
                Smev3Attachment attachment = new Smev3Attachment
                {
                    Link = row["link"].To<int>(),
                    RowGuid = row["row_guid"].To<Guid>(),
                    LinkUp = row["link_up"].To<int>(),
                    Uuid = row["uuid"].To<Guid>(),
                    Name = row["name"].To<string>(),
                    Data = row["data"].To<byte[]>()
                };
                attachments.Add(attachment);
            }

            // Clears the parameter so the client is left with an empty list.
            client.ClearParameters();
            return attachments;
        }

        /// <summary>
        /// Smev3AttachmentGet_IsNewVer_Async.
        /// </summary>
        private static async Task<bool> Smev3AttachmentGet_IsNewVer_Async(KsDbClientAsync client)
        {
            // Passes no transaction, because reads run outside one.
            List<ProcParam> procParams = await GetProcParamsAsync(client, null, SMEV3_ATTACHMENT_GET).ConfigureAwait(false);
            // A LinkUp parameter marks the new get signature.
            return procParams.Any(param => "LinkUp".EqualsOIC(param.ParamName));
        }

        /// <summary>
        /// Получить вложения для сервиса.
        /// </summary>
        public async Task<Smev3Attachments> GetAttachmentsServiceAsync(ConnectionSettings connectionSettings, int linkUp, string tempPath, CancellationToken cancellationToken)
        {
            // Picks between in-memory loading and temporary files according to the total size.
            using (KsDbClientAsync client = await m_ksDbClientFactory.GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false))
            {
                return await GetAttachmentsServiceAsync(client, linkUp, tempPath).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Получить вложения для сервиса.
        /// </summary>
        private static async Task<Smev3Attachments> GetAttachmentsServiceAsync(KsDbClientAsync client, int linkUp, string tempPath)
        {
            // First reads the number and total byte size of the parent's attachments with an
            // aggregate query.
            Smev3AttachmentsSize attachmentsSize = await GetAttachmentsSizeAsync(client, linkUp).ConfigureAwait(false);
            // No attachments: an empty collection is returned without calling the get procedure.
            if (attachmentsSize.Count == 0)
                return new Smev3Attachments();

            const long memStreamLimit = 10 * 1024 * 1024; // MemoryStream может хранить до 2147483591 байтов = 2 ГБ-8 байтов, но установим 10 мегабайт.
            // Example: three attachments of 3 MiB each (9 MiB) are loaded into memory; 12 MiB in
            // total goes to temporary files.
            if (attachmentsSize.Size <= memStreamLimit)
            {
                return await GetAttachmentsAsync(client, linkUp).ConfigureAwait(false);
            }

            return await GetAttachmentsServiceInnerAsync(client, linkUp, tempPath).ConfigureAwait(false);
        }

        /// <summary>
        /// Получить вложения для сервиса.
        /// </summary>
        private static async Task<Smev3Attachments> GetAttachmentsServiceInnerAsync(KsDbClientAsync client, int linkUp, string tempPath)
        {
            // Same signature check and parameter choice as the in-memory read.
            bool isNewVer = await Smev3AttachmentGet_IsNewVer_Async(client).ConfigureAwait(false);

            client.ClearParameters();
            client.AddParameter(isNewVer ? "LinkUp" : "Link", linkUp);
            Smev3Attachments attachments = new Smev3Attachments();
            // SequentialAccess lets the data column be copied to a file without buffering the
            // whole row, but the columns have to be read in ascending ordinal order.
            await using (DbDataReader dataReader = await client.ExecuteDataReaderSpAsync(CommandBehavior.SequentialAccess, SMEV3_ATTACHMENT_GET).ConfigureAwait(false))
            {
                while (await dataReader.ReadAsync().ConfigureAwait(false))
                {
                    // Each row is written to its own temporary file before the reader moves on to
                    // the next row.
                    await AddAttachmentAsync(tempPath, attachments, dataReader).ConfigureAwait(false);
                }

                // Closes the reader explicitly before disposal and before the parameters are
                // cleared.
                await dataReader.CloseAsync().ConfigureAwait(false);
            }

            client.ClearParameters();
            return attachments;
        }

        /// <summary>
        /// Добавить вложение.
        /// </summary>
        private static async Task AddAttachmentAsync(string tempPath, Smev3Attachments attachments, DbDataReader dataReader)
        {
            // Under SequentialAccess these reads must follow the result's column order, with data
            // coming last; reading a column that comes earlier after a later one fails.
            int link = GetValue<int>(dataReader, "link");
            Guid rowGuid = GetValue<Guid>(dataReader, "row_guid");
            int linkUp = GetValue<int>(dataReader, "link_up");
            Guid uuid = GetValue<Guid>(dataReader, "uuid");
            string name = GetValue<string>(dataReader, "name");

            Smev3Attachment attachment = new Smev3Attachment
            {
                Link = link,
                RowGuid = rowGuid,
                LinkUp = linkUp,
                Uuid = uuid,
                Name = name
            };
            // The temporary file path is the temp folder combined with the attachment's name, and
            // it is recorded on the attachment for the caller.
            string tempFile = PathHelper.Combine(tempPath, attachment.Name);
            attachment.TempFile = tempFile;

            using (var fileStream = File.Create(attachment.TempFile))
            {
                int dataOrdinal = dataReader.GetOrdinal("data");
                // The data column is copied in pieces from the reader into the file instead of
                // being loaded as one array.
                await dataReader.CopyBytesToStreamAsync(dataOrdinal, fileStream).ConfigureAwait(false);
                await fileStream.FlushAsync().ConfigureAwait(false);
                fileStream.Close();
            }

            attachments.Add(attachment);
        }

        /// <summary>
        /// Получить значение.
        /// </summary>
        private static T GetValue<T>(DbDataReader dataReader, string name)
        {
            // Looks up the column's ordinal by name and converts the raw value with To<T>.
            int ordinalLink = dataReader.GetOrdinal(name);
            var value = dataReader.GetValue(ordinalLink);
            return value.To<T>();
        }

        /// <summary>
        /// Получить информацию о приложенных файлах.
        /// </summary>
        private static async Task<Smev3AttachmentsSize> GetAttachmentsSizeAsync(KsDbClientAsync client, int linkUp)
        {
            client.ClearParameters();
            // The out parameter gives the provider's placeholder name; it is put into the SQL
            // text, and the value itself is bound as a parameter.
            client.AddParameter("LinkUp", linkUp, out string pLinkUpName);

            // datalength on SQL Server and length on PostgreSQL give the byte size of data;
            // coalesce returns 0 when all data is null.
            string query = ByDataSourceType(client.DbAccess.DataSourceType
                , () => @"
select
    t.*
from
(
    select
        link_up,
        count(*) as count,
        coalesce(sum(datalength(data)), 0) as size
    from smev3_attachment
    group by link_up
) as t
where (t.link_up = " + pLinkUpName + ")"
                , () => @"
select
    t.*
from
(
    select
        link_up,
        count(*) as count,
        coalesce(sum(length(data)), 0) as size
    from smev3_attachment
    group by link_up
) as t
where (t.link_up = " + pLinkUpName + ")");

            DataSet data = await client.ExecuteDataSetTextAsync(query).ConfigureAwait(false);
            // A parent with no attachments has no group row, so a zero count and size are
            // returned.
            if (data.Tables[0].Rows.Count == 0)
            {
                return new Smev3AttachmentsSize
                {
                    LinkUp = linkUp,
                    Count = 0,
                    Size = 0
                };
            }

            // The first row is the only one, since the query filters on a single link_up.
            return GetSmev3AttachmentsSize(data.Tables[0].Rows[0]);
        }

        /// <summary>
        /// Получить информацию о приложенных файлах.
        /// </summary>
        private static Smev3AttachmentsSize GetSmev3AttachmentsSize(DataRow row)
        {
            return new Smev3AttachmentsSize
            {
                LinkUp = row["link_up"].To<int>(),
                Count = row["count"].To<int>(),
                Size = row["size"].To<long>()
            };
        }

        /// <summary>
        /// Удалить вложения.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="link">Ссылка (FK_SMEV2_ATTACHMENT).</param>
        /// <param name="ct">Токен отмены.</param>
        public async Task DeleteAttachmentsAsync(ConnectionSettings connectionSettings, int link, CancellationToken ct)
        {
            // The delete runs on its own client without a transaction.
            using (KsDbClientAsync client = await m_ksDbClientFactory.GetDbClientAsync(connectionSettings, ct).ConfigureAwait(false))
            {
                await DeleteAttachmentsAsync(client, link).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Удалить вложения.
        /// </summary>
        /// <param name="client">Клиент БД.</param>
        /// <param name="link">Ссылка (FK_SMEV2_ATTACHMENT).</param>
        public async Task DeleteAttachmentsAsync(KsDbClientAsync client, int link)
        {
            client.ClearParameters();
            // The parameter is named Link but is compared against the link_up column, so it
            // removes every attachment of the given parent.
            client.AddParameter("Link", link, out string pLink);
            // Each provider gets its own DELETE syntax: SQL Server needs the alias after delete,
            // and PostgreSQL does not.
            string query = ByDataSourceType(client.DataSourceType
                                            , () => "delete a from dbo.smev3_attachment as a where (a.link_up = " + pLink + ");"
                                            , () => "delete from dbo.smev3_attachment as a where (a.link_up = " + pLink + ");");
            await client.ExecuteNonQueryTextAsync(query).ConfigureAwait(false);
            // Leaves the client with no parameters, since this public overload may be called on a
            // client the caller keeps using.
            client.ClearParameters();
        }

        /// <summary>
        /// Параметр процедуры.
        /// </summary>
        private class ProcParam
        {
            /// <summary>
            /// Идентификатор процедуры.
            /// </summary>
            public int ProcId { get; set; }
            /// <summary>
            /// Имя процедуры.
            /// </summary>
            public string ProcName { get; set; }
            /// <summary>
            /// Имя параметра процедуры.
            /// </summary>
            public string ParamName { get; set; }
        }

        /// <summary>
        /// Получить параметры процедуры.
        /// </summary>
        private static async Task<List<ProcParam>> GetProcParamsAsync(KsDbClientAsync client, DbTransaction transaction, string procName)
        {
            // The catalog stores procedure names without the schema, so the "dbo." prefix is
            // removed before the lookup.
            procName = procName.Replace("dbo.", string.Empty);

            client.ClearParameters();
            // The procedure name is bound as a parameter, and only its placeholder name is put
            // into the SQL text.
            client.AddParameter("ProcName", procName, out string pProcNameName);
            // SQL Server lists parameters from sys.parameters with the '@' removed. PostgreSQL
            // unnests proargnames into one row per argument and removes "v_", so for example
            // v_mode becomes mode, which EqualsOIC then compares with "Mode".
            string query = ByDataSourceType(client.DataSourceType
                , () => @"
select
     pro.object_id as proc_id
    ,pro.name as proc_name
    ,replace(par.name, '@', '') as param_name
from sys.procedures as pro
inner join sys.parameters as par on (par.object_id = pro.object_id)
where (pro.name = " + pProcNameName + ")"
                , () => @"
select
     proc.oid as proc_id
    ,proc.proname as proc_name
    ,replace(unnest(proc.proargnames), 'v_', '') as param_name
from pg_catalog.pg_proc as proc
where (proc.proname = " + pProcNameName + ")");

            // Runs inside the caller's transaction when one is given, or without one when it is
            // null.
            DataSet data = await client.ExecuteDataSetTextAsync(transaction, query).ConfigureAwait(false);
            // Returns null when the procedure is not found or has no parameters.
            if (data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0)
                return null;

            var procParams = data.Tables[0].Rows.Cast<DataRow>().Select(GetProcParam).ToList();

            // The parameters are cleared here as well as at the start, so the caller's own
            // parameters must be added after this method returns.
            client.ClearParameters();
            return procParams;
        }

        /// <summary>
        /// Получить параметр процедуры.
        /// </summary>
        private static ProcParam GetProcParam(DataRow row)
        {
            // Maps one catalog row to a ProcParam.
            ProcParam procParam = new ProcParam
            {
                ProcId = row["proc_id"].To<int>(),
                ProcName = row["proc_name"].To<string>(),
                ParamName = row["param_name"].To<string>()
            };
            return procParam;
        }

        /// <summary>
        /// Выбор текста в зависимости от провайдера БД.
        /// </summary>
        private static T ByDataSourceType<T>(DataSourceTypes type, Func<T> mssql, Func<T> pgsql)
        {
            // The SQL text is passed as functions, so only the chosen provider's text is built;
            // any provider other than the two supported ones throws.
            switch (type)
            {
                case DataSourceTypes.MsSqlServer:
                    return mssql();
                case DataSourceTypes.PostgreSql:
                    return pgsql();
                default:
                    throw new Exception($"База данных { type.GetName() } не поддерживается.");
            }
        }

        /// <summary>
        /// Тип хэширования вложения.
        /// </summary>
        private enum AttachmentSaveHashType
        {
            /// <summary>
            /// Used only inside this class; these numbers are never sent to the database, which
            /// reports the hash type as text.
            /// </summary>
            SHA1 = 0,
            SHA512 = 1
        }

        /// <summary>
        /// Режим сохранения вложения.
        /// </summary>
        private enum AttachmentSaveMode
        {
            /// <summary>
            /// Sent as the integer Mode parameter of the new save procedure: Insert creates a row
            /// and returns Link, Append adds data to an existing Link, Check returns the stored
            /// hash.
            /// </summary>
            Insert = 1,
            Append = 2,
            Check = 3
        }
    }
}
