namespace Allabex.SMU.DomainControllers.Smev.Smev2
{
    /// <summary>
    /// The SMEV exchange of one kind of application (object code): sends an application, reads back
    /// its status or result, and takes in the SMEV 3 answer to it. The first argument is the
    /// calling macro sequence, null when a service calls.
    /// </summary>
    public interface ISmev2Adapter
    {
        /// <summary>
        /// Sends the application <paramref name="link"/>; gives the text of the outcome.
        /// </summary>
        string SendRequest(object macroSequence, int link);

        /// <summary>
        /// Reads the status or result of the application <paramref name="link"/>; gives the text of
        /// the outcome.
        /// </summary>
        string GetResult(object macroSequence, int link);

        /// <summary>
        /// Takes in the answer <paramref name="response"/> to the SMEV 3 message
        /// <paramref name="messageId"/> of the application <paramref name="link"/>.
        /// </summary>
        void Smev3ResponseResponseProcessing(object macroSequence, int link, string messageId, string response);
    }
}
