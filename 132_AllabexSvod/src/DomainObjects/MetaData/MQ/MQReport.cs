namespace Allabex.Svod.DomainObjects.MetaData.MQ
{
    /// <summary>
    /// A message put to or read from a message queue and the outcome: the data, its attributes, the
    /// id the queue gave the message, the error code (0: no error) and the protocol of an error.
    /// </summary>
    public class MQReport
    {
        public string Data { get; set; }

        public object Attributes { get; set; }

        public string MessageId { get; set; }

        public int ErrorCode { get; set; }

        public string Protocol { get; set; }
    }
}
