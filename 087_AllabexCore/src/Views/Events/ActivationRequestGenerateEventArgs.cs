using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The organisation data an activation request is made (or saved) with.
    /// </summary>
    public class ActivationRequestGenerateEventArgs : EventArgs
    {
        public ActivationRequestGenerateEventArgs(string inn, string orgName, string region)
        {
            Inn = inn;
            OrgName = orgName;
            Region = region;
        }

        public string Inn { get; private set; }

        public string OrgName { get; private set; }

        public string Region { get; private set; }
    }
}
