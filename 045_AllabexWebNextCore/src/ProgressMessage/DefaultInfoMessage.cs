/*
 * Turns a text progress event into a three-item message: task id, progress percentage and text.
 */
namespace Allabex.WebNext.Core.ProgressMessage
{
    public class DefaultInfoMessage : IBuilderMessage
    {
        private readonly PushProgressChangedEventArgs m_agrArgs;

        public DefaultInfoMessage(PushProgressChangedEventArgs args)
        {
            m_agrArgs = args;
        }

        public object[] ProcessMessage()
        {
            // The text is either UserState itself or the string form of the first element of an
            // object[] UserState; a null UserState gives null text.
            var infoText = (m_agrArgs.UserState is string) ? m_agrArgs.UserState : ((object[])m_agrArgs.UserState)?[0].ToString();

            return new object[] { m_agrArgs.TaskID, m_agrArgs.ProgressPercentage, infoText };
        }
    }
}
