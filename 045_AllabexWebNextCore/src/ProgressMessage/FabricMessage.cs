/*
 * Picks a message builder from the type of the progress event's UserState, and
 * GetMessageParamsObjects asks that builder for the message items.
 */
using Allabex.Core.DomainModels;

namespace Allabex.WebNext.Core.ProgressMessage
{
    public class FabricMessage
    {
        private IBuilderMessage builder;

        public FabricMessage(PushProgressChangedEventArgs args)
        {
            // PrimaryServiceProgressInfo is checked first; a string, or an object[] whose first
            // element is a string, goes to DefaultInfoMessage. Any other UserState leaves builder
            // null.
            if (args.UserState is PrimaryServiceProgressInfo)
            {
                builder = new PrimaryServiceProgressInfoMessage(args);
            }
            else if (args.UserState is string || ((object[])args.UserState)?[0] is string)
            {
                builder = new DefaultInfoMessage(args);
            }
        }

        public object[] GetMessageParamsObjects()
        {
            return builder.ProcessMessage();
        }
    }
}
