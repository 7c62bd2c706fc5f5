/*
 * A log entry that records the local time when it is created and holds a message that can be
 * changed later.
 */
using System;

namespace Allabex.SMU.ROI.RealEstate
{
    public class RELog
    {
        public DateTime DateTime { get; private set; }
        public string Message { get; set; }

        public RELog()
        {
            DateTime = DateTime.Now;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the timestamp is set here too.
        /// </summary>
        public RELog(string message)
            : this()
        {
            Message = message;
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", DateTime, Message);
        }
    }
}
