/*
 * Drives Smev3Transport, over Smev3TransportAdapter and a fresh SmevDb, through the store
 * operations the SMEV 3 service workers use. These cover queuing an outgoing request and taking it
 * for sending, saving incoming responses, requests and statuses, acknowledging and rejecting, and
 * recording errors. They also cover rolling back on a failed attachment and keeping a large
 * attachment in a temp file. Each test starts from an empty database, so a "next message" read is
 * expected to return the one row the test made and then null. Some checks read columns directly
 * through SmevDb.Run.
 */
using Xunit;
using Npgsql;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The SMEV 3 message store jobs the service workers run, on PostgreSQL.
/// </summary>
public sealed class TransportJobTests : IDisposable
{
    private readonly SmevDb _db = new();
    private readonly Smev3Transport _transport;

    public TransportJobTests()
    {
        _transport = new Smev3Transport(_db.Settings, new Smev3TransportAdapter(new KsDbClientFactory(new DbAccessProvider())));
    }

    public void Dispose() => _db.Dispose();

    /// <summary>
    /// Builds an attachment with in-memory bytes for message link linkUp. QueueRequestAsync passes
    /// 0 because a request has no link until it is saved.
    /// </summary>
    private static Smev3SaveAttachment Attachment(int linkUp, string name, byte[] data) =>
        new() { LinkUp = linkUp, Uuid = Guid.NewGuid(), FileName = name, FileData = data };

    private async Task<int> QueueRequestAsync(Smev3InfoType infoType)
    {
        var request = new Smev3SaveOutputRequest
        {
            InfoType = infoType, EnvType = Smev3EnvType.Test, MessagePrimaryContent = "<req xmlns=\"urn:t\">1</req>", IsTestMessage = true
        };
        request.Attachments.Add(Attachment(0, "a.txt", new byte[] { 1, 2, 3 }));
        // Saving fills request.Link, which the tests then use as the key for every later call.
        await _transport.OutputRequestSaveAsync(request, true);
        return request.Link;
    }

    [Fact]
    public async Task SendRequest_QueuedRequestIsPickedGetsMessageIdAndIsMarkedSent()
    {
        var link = await QueueRequestAsync(Smev3InfoType.FNS_INN_Singular);

        // Only the request just queued exists, so the next one to send for the Test environment
        // must be it, with its test flag, its content namespace and its attachment bytes.
        var toSend = await _transport.GetRequestToSendAsync(Smev3EnvType.Test);
        Assert.Equal(link, toSend!.Link);
        Assert.True(toSend.IsTestMessage);
        Assert.Equal("urn:t", toSend.GetMessagePrimaryContent().NamespaceURI);
        Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(await _transport.GetAttachmentsAsync(link)).Data);

        var id = Guid.NewGuid();
        // For a request that had no message id yet, the old id comes back null and the new id as
        // set.
        var set = await _transport.SetMessageIdAsync(link, id);
        Assert.Null(set.MessageIdOld);
        Assert.Equal(id, set.MessageIdNew);

        await _transport.SetStateAsync(new Smev3SetState(link, Smev3State.Sent));
        // Once the request is marked Sent it is no longer picked for sending, so the query finds
        // nothing.
        Assert.Null(await _transport.GetRequestToSendAsync(Smev3EnvType.Test));
    }

    [Fact]
    public async Task GetResponse_SavedWithAttachmentLinkedToRequestAndQueuedForProcessing()
    {
        var outLink = await QueueRequestAsync(Smev3InfoType.FNS_INN_Singular);
        var messageId = Guid.NewGuid();
        // The response below refers back to the request through this id, carried as
        // OriginalMessageId.
        await _transport.SetMessageIdAsync(outLink, messageId);

        var response = new Smev3SaveInputResponse
        {
            EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Response, MessageId = Guid.NewGuid(),
            OriginalMessageId = messageId, MessagePrimaryContent = "<resp/>"
        };
        await _transport.InputResponseSaveAsync(response);
        // Saving links the response to the outgoing request that holds the message id.
        // LinkOutResponse stays null.
        Assert.Equal(outLink, response.LinkOutRequest);
        Assert.Null(response.LinkOutResponse);

        var attachments = new List<Smev3SaveAttachment> { Attachment(response.Link, "r.xml", new byte[] { 7, 8 }) };
        await _transport.AttachmentsSaveAsync(attachments);
        // Saving in-memory data fills SaveCheck. The expected outcome is a matched SHA512 hash.
        Assert.Equal(Smev3SaveAttachmentCheckResult.HashMatched, attachments[0].SaveCheck.Result);
        Assert.Equal("SHA512", attachments[0].SaveCheck.HashType);

        await _transport.InputResponseProcessingAsync(response);
        // With null, the call takes the next queued message. After the one
        // InputResponseProcessingAsync queued has been taken, a second call finds none.
        var message = await _transport.GetInputMessageAsync(null);
        Assert.Equal(response.Link, message!.Link);
        Assert.Equal(Smev3InputMessageType.Response, message.Type);
        Assert.Equal(outLink, message.LinkOutRequest);
        Assert.Equal(nameof(Smev3InfoType.FNS_INN_Singular), message.OutRequestInfoTypeCode);
        Assert.True(message.HasLinkOutColumns);
        Assert.Null(await _transport.GetInputMessageAsync(null));
    }

    [Fact]
    public async Task GetRequestAndSendResponse_RequestStoredAckedAndRejectionSentToReplyTo()
    {
        var request = new Smev3SaveInputRequest
        {
            EnvType = Smev3EnvType.Test, MessageId = Guid.NewGuid(), MessagePrimaryContent = "<in/>", ReplyTo = "reply-to-1"
        };
        await _transport.InputRequestSaveAsync(request);
        await _transport.SetAckAsync(request.Link, true);
        // Run returns the column value boxed, so it is compared with the boolean true.
        Assert.Equal(true, _db.Run(_db.Settings.DataBase, "select ack from dbo.smev_3_in_request where link = @link", new NpgsqlParameter("link", request.Link)));

        // Queues a VersionNotSupported rejection for the stored request. The asserts expect it to
        // be addressed to the request's ReplyTo and to carry the code UNKNOWN_REQUEST_DESCRIPTION.
        await _transport.OutputResponseSaveAsync(-1, request.Link, Smev3RejectCode.VersionNotSupported, "version", true);
        var toSend = await _transport.GetResponseToSendAsync(Smev3EnvType.Test);
        Assert.Equal("reply-to-1", toSend!.To);
        Assert.Equal(Smev3ResponseType.Reject, toSend.ResponseType);
        Assert.Equal("UNKNOWN_REQUEST_DESCRIPTION", toSend.RejectCode);
        // The queued response belongs to the Test environment, so a Prod read finds nothing.
        Assert.Null(await _transport.GetResponseToSendAsync(Smev3EnvType.Prod));
    }

    [Fact]
    public async Task GetStatus_StatusWithParametersIsStoredAndReadBack()
    {
        var status = new Smev3SaveInputResponse
        {
            EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Status, MessageId = Guid.NewGuid(),
            OriginalMessageId = Guid.NewGuid(), StatusCode = 3, StatusDescription = "done",
            StatusParameter = new Dictionary<string, string> { ["a"] = "1", ["b"] = "<2>" }
        };
        await _transport.InputResponseSaveAsync(status);
        // The status is put into processing by its link and then read by that same link.
        await _transport.SetStateToProcessing(status.Link);

        var message = await _transport.GetInputMessageAsync(status.Link);
        Assert.Equal(Smev3ResponseType.Status, message!.ResponseType);
        Assert.Equal(3, message.StatusCode);
        // No outgoing request has this random OriginalMessageId, so no link to one is set.
        Assert.Null(message.LinkOutRequest);
        Assert.Equal(status.StatusParameter, Smev3StatusParameters.Deserialize(message.StatusParameter));
    }

    [Fact]
    public async Task InputMessageProcessing_FailureSetsErrorStateWithExceptionNote()
    {
        var request = new Smev3SaveInputRequest { EnvType = Smev3EnvType.Test, MessagePrimaryContent = "<in/>" };
        await _transport.InputRequestSaveAsync(request);
        await _transport.InputRequestProcessingAsync(request);

        var message = await _transport.GetInputMessageAsync(null);
        Assert.Equal(Smev3InputMessageType.Request, message!.Type);
        // An incoming request has no outgoing link: either the link columns are absent or the link
        // is empty.
        Assert.False(message.HasLinkOutColumns && message.LinkOutRequest.HasValue);

        // The exception and note are expected to set last_state to Error and to write a history
        // row with state 5 whose note contains the exception message.
        await _transport.SetStateAsync(message.Link, new InvalidOperationException("bad"), "failed");
        Assert.Equal((int)Smev3State.Error, _db.Run(_db.Settings.DataBase, "select last_state from dbo.smev_3_in_request where link = @link", new NpgsqlParameter("link", message.Link)));
        Assert.Contains("bad", (string)_db.Run(_db.Settings.DataBase, "select note from dbo.smev_3_state_history where link = @link and state = 5", new NpgsqlParameter("link", message.Link))!);
    }

    [Fact]
    public async Task OutputRequestSave_FailingAttachmentRollsBackTheRequest()
    {
        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.Test, EnvType = Smev3EnvType.Test };
        // The attachment has no bytes, only a temp file path that does not exist, so reading it
        // during the save throws an IOException.
        request.Attachments.Add(new Smev3SaveAttachment { Uuid = Guid.NewGuid(), FileName = "x", TempFile = "/nonexistent/x" });

        await Assert.ThrowsAnyAsync<IOException>(() => _transport.OutputRequestSaveAsync(request, true));
        // Zero rows show that the request insert was undone along with the failed attachment.
        Assert.Equal(0L, _db.Run(_db.Settings.DataBase, "select count(*) from dbo.smev_3_out_request"));
    }

    [Fact]
    public async Task AttachmentsService_LargeAttachmentGoesToTempFileAndCanBeRenamedAndDeleted()
    {
        var request = new Smev3SaveInputRequest { EnvType = Smev3EnvType.Test };
        await _transport.InputRequestSaveAsync(request);
        // The payload is sized 10 MiB plus one byte, and the last byte is set to 9. The service
        // read is then expected to write it to a file instead of returning Data.
        var big = new byte[10 * 1024 * 1024 + 1];
        big[^1] = 9;
        await _transport.AttachmentsSaveAsync(new List<Smev3SaveAttachment> { Attachment(request.Link, "big.bin", big) });

        // The attachment is written under this directory, which the finally block removes whatever
        // the asserts do.
        var temp = Directory.CreateTempSubdirectory().FullName;
        try
        {
            var attachment = Assert.Single(await _transport.GetAttachmentsServiceAsync(request.Link, temp));
            Assert.Null(attachment.Data);
            Assert.Equal(big.Length, new FileInfo(attachment.TempFile).Length);

            // The rename takes a table of link and new_name rows, each matched to an attachment by
            // its link.
            var names = new System.Data.DataTable("attachment_new_name");
            names.Columns.Add("link", typeof(int));
            names.Columns.Add("new_name", typeof(string));
            names.Rows.Add(attachment.Link, "big.bin.zip");
            await _transport.UpdateAttachmentNamesAsync(names);
            Assert.Equal("big.bin.zip", Assert.Single(await _transport.GetAttachmentsAsync(request.Link)).Name);

            // Deleting by the message link removes its attachments, so the read that follows is
            // empty.
            await _transport.DeleteAttachmentsAsync(request.Link);
            Assert.Empty(await _transport.GetAttachmentsAsync(request.Link));
        }
        finally
        {
            Directory.Delete(temp, true);
        }
    }
}
