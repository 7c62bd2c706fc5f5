/*
 * Holds the RabbitMQ direct reply-to pseudo-queue name as a constant.
 */
namespace Allabex.MQ.RabbitMQ.Rmq
{
    internal static class RmqConstants
    {
        public const string REPLY_QUEUE_NAME = "amq.rabbitmq.reply-to";
    }
}
