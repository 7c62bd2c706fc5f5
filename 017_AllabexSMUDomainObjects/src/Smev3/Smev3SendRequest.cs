/*
 * Serializable data for an outgoing SMEV 3 request that is ready to send. Unlike
 * Smev3SaveOutputRequest, it carries a MessageId and has no attachments, InfoType or LinkMo.
 */
using System;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Исходящий запрос СМЭВ 3, ожидающий отправки </summary>
    [Serializable]
    public class Smev3SendRequest
    {
        public int Link { get; set; }

        public Smev3EnvType EnvType { get; set; }

        public Guid? MessageId { get; set; }

        public Guid? ReferenceMessageId { get; set; }

        public string TransactionCode { get; set; }

        public string NodeId { get; set; }

        public DateTime? EOL { get; set; }

        public string MessagePrimaryContent { get; set; }

        public bool IsTestMessage { get; set; }
    }
}
