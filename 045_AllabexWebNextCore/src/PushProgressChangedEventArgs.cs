/*
 * Carries push-client routing values (hub URL, client id, task id, callback name) alongside the
 * standard progress percentage and user state passed to the base class.
 */
using System.ComponentModel;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Аргументы отправляемые Push.NET 2.0 клиенту
    /// </summary>
    public class PushProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public string HubUrl;
        public string ClientId;
        public string TaskID;
        public string CallBack;

        public PushProgressChangedEventArgs(int progressPercentage, object userState) :
          base(progressPercentage, userState)
        {
        }
    }
}
