using Allabex.Core.Tasks;

namespace Allabex.Core.DomainControllers.Models.MessageManager
{
    /// <summary>
    /// The internal messaging service of the application (its tasks "MessageManager.*").
    /// </summary>
    public static class MessageManager
    {
        /// <summary>
        /// The service is there: a module registered its task of writing a message.
        /// </summary>
        public static bool MessageManagerAvailable
        {
            get { return TaskProvider.Tasks.ContainsKey("MessageManager.Create"); }
        }
    }
}
