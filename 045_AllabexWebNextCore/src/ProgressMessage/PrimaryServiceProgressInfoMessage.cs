/*
 * Formats primary-service progress into a three-item message of task id, value and caption, chosen
 * by the action in the event's UserState. Save, speed and in-process actions have fixed layouts.
 * None and the XML import actions produce null. Any other action reports the event's percentage
 * with a fixed caption.
 */
using System.IO;

using Allabex.Core.DomainModels;

namespace Allabex.WebNext.Core.ProgressMessage
{
    public class PrimaryServiceProgressInfoMessage : IBuilderMessage
    {
        private readonly PushProgressChangedEventArgs m_agrArgs;
        private readonly PrimaryServiceProgressInfo m_primaryServiceProgressInfo;

        public PrimaryServiceProgressInfoMessage(PushProgressChangedEventArgs args)
        {
            m_agrArgs = args;
            // The cast assumes the caller already checked the type, as FabricMessage does before
            // choosing this builder.
            m_primaryServiceProgressInfo = (PrimaryServiceProgressInfo) args.UserState;
        }
        public object[] ProcessMessage()
        {
            object[] resultMessage = null;
            switch (m_primaryServiceProgressInfo.Action)
            {
                case PrimaryServiceProgressInfo.Actions.Speed:
                    resultMessage = new object[] { m_agrArgs.TaskID, m_primaryServiceProgressInfo.Speed, "Скорость" };
                    break;
                case PrimaryServiceProgressInfo.Actions.SaveStart:
                    // Save start and finish carry an empty string where other actions put a value.
                    resultMessage = new object[] { m_agrArgs.TaskID, "", "Сохранение изменений" };
                    break;
                case PrimaryServiceProgressInfo.Actions.SaveFinish:
                    resultMessage = new object[] { m_agrArgs.TaskID, "", "Сохранение заврешено" };
                    break;
                case PrimaryServiceProgressInfo.Actions.InProcess:
                    var progress = m_primaryServiceProgressInfo.CurrentProgress;
                    // Example: Percent 50, Speed 120, FileName "C:\\in\\a.xml" and FileSize 2048
                    // give "50 (120 kb/s)" and "a.xml (2048 byte)"; Path.GetFileName drops the
                    // directory.
                    resultMessage = new object[] { m_agrArgs.TaskID, $"{progress.Percent} ({progress.Speed} kb/s)", $"{Path.GetFileName(progress.FileName)} ({progress.FileSize} byte)" };
                    break;
                // These actions return null rather than a message, so callers receive no items for
                // them.
                case PrimaryServiceProgressInfo.Actions.None:
                    break;
                case PrimaryServiceProgressInfo.Actions.XmlImportStart:
                    break;
                case PrimaryServiceProgressInfo.Actions.XmlImportFinish:
                    break;
                case PrimaryServiceProgressInfo.Actions.XmlImportFinish_WithSend:
                    break;
                default:
                    // Reached only by action values that are not listed above.
                    resultMessage = new object[] { m_agrArgs.TaskID, m_agrArgs.ProgressPercentage, "Загрузка файла" };
                    break;
            }
            return resultMessage;
        }
    }
}
