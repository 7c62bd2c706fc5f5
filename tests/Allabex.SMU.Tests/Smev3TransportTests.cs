/*
 * Saves SMEV 3 transport records through the static Smev3TransportAdapter methods on one SmuDb,
 * then checks what the queue readers return. Each save fills the object it is given with the new
 * record's link, and later calls use that link to find the record. The steps must stay in order,
 * because the send and input queues are read between saves.
 */
using System;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Xunit;

namespace Allabex.SMU.Tests
{
    // The SMEV 3 transport store on PostgreSQL (017/sql/smu.sql): an outgoing request is saved with its
    // attachments, waits in the send queue of its environment, and leaves it once SMEV's message id is
    // saved; an incoming response is bound to that request and handed out for processing once.
    public class Smev3TransportTests
    {
        [Fact]
        public void OutputRequest_WaitsToBeSentUntilItsMessageIdIsSaved()
        {
            using (var db = new SmuDb())
            {
                var arguments = new CommandArguments(db.Settings);
                var request = new Smev3SaveOutputRequest
                {
                    InfoType = Smev3InfoType.EgrnStatement_v1_1_2,
                    EnvType = Smev3EnvType.Test,
                    NodeId = "node1",
                    MessagePrimaryContent = "<q:Ask xmlns:q=\"urn:test\"/>",
                    IsTestMessage = true,
                    Attachments = { new Smev3SaveAttachment { Uuid = Guid.NewGuid(), FileName = "a.txt", FileData = new byte[] { 1, 2 } } }
                };

                // After saving, request.Link holds the new record's link, which every later call
                // uses.
                Smev3TransportAdapter.OutputRequestSave(arguments, request);

                // The send queue is read per environment. The Test request comes back with its
                // node and test flag, while Prod has none.
                var toSend = Smev3TransportAdapter.GetRequestToSend(arguments, Smev3EnvType.Test);
                Assert.Equal(request.Link, toSend.Link);
                Assert.Equal("node1", toSend.NodeId);
                Assert.True(toSend.IsTestMessage);
                Assert.Null(Smev3TransportAdapter.GetRequestToSend(arguments, Smev3EnvType.Prod));
                // The attachment is read back by the request's link with its bytes unchanged.
                var attachment = Assert.Single(Smev3TransportAdapter.GetAttachments(arguments, request.Link));
                Assert.Equal(new byte[] { 1, 2 }, attachment.Data);

                // Saving SMEV's message id takes the request out of the send queue, so the Test
                // read after it returns null.
                Smev3TransportAdapter.MessageIdSave(arguments, new Smev3SaveMessageId { Link = request.Link, MessageId = Guid.NewGuid() });

                Assert.Null(Smev3TransportAdapter.GetRequestToSend(arguments, Smev3EnvType.Test));
            }
        }

        [Fact]
        public void InputResponse_IsBoundToItsRequestAndHandedOutForProcessingOnce()
        {
            using (var db = new SmuDb())
            {
                var arguments = new CommandArguments(db.Settings);
                // A request with only the info type and environment is enough to bind a response
                // to.
                var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.EgrnStatement_v1_1_2, EnvType = Smev3EnvType.Test };
                Smev3TransportAdapter.OutputRequestSave(arguments, request);
                var messageId = Guid.NewGuid();
                // The response is bound through this id: its OriginalMessageId must equal the
                // message id saved for the request.
                Smev3TransportAdapter.MessageIdSave(arguments, new Smev3SaveMessageId { Link = request.Link, MessageId = messageId });
                var response = new Smev3SaveInputResponse
                {
                    EnvType = Smev3EnvType.Test,
                    ResponseType = Allabex.SMU.WS.SMEV3.Wrapper.Smev3ResponseType.Response,
                    MessageId = Guid.NewGuid(),
                    OriginalMessageId = messageId,
                    MessagePrimaryContent = "<a/>"
                };

                Smev3TransportAdapter.InputResponseSave(arguments, response);
                // The response is set to ToProcessing before GetInputMessage is called.
                Smev3TransportAdapter.StateSave(arguments, new Smev3SaveState(response.Link, Smev3State.ToProcessing));

                // InputResponseSave fills LinkOutRequest with the link of the request whose
                // message id matched.
                Assert.Equal(request.Link, response.LinkOutRequest);
                var input = Smev3TransportAdapter.GetInputMessage(arguments);
                Assert.Equal(response.Link, input.Link);
                Assert.Equal(Smev3InputMessageType.InputResponse, input.Type);
                // A second read returns null, so a message is handed out only once.
                Assert.Null(Smev3TransportAdapter.GetInputMessage(arguments));
            }
        }
    }
}
