using System;
using System.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Outcome of saving: an error id (0 when saved), a message and what the save returned.
    /// </summary>
    [Serializable]
    public class SaveResult : Allabex.Core.DomainObjects.Abstract.ISaveResult
    {
        public SaveResult()
        {
        }

        /// <summary>
        /// A result with error id 1 when hasError is set, else 0.
        /// </summary>
        public SaveResult(bool hasError)
        {
            ErrorID = hasError ? 1 : 0;
        }

        /// <summary>
        /// A result with error id 1 and the message when hasError is set, else 0.
        /// </summary>
        public SaveResult(bool hasError, string outputMessage) : this(hasError)
        {
            OutputMessage = outputMessage;
        }

        public int ErrorID { get; set; }

        public string OutputMessage { get; set; }

        public string StoredProcedureName { get; set; }

        public DataSet OutputDataSet { get; set; }

        /// <summary>
        /// The save failed (error id other than 0).
        /// </summary>
        public bool Fail
        {
            get { return ErrorID != 0; }
        }

        /// <summary>
        /// The message of the save (<see cref="OutputMessage"/>).
        /// </summary>
        public string Message
        {
            get { return OutputMessage; }
            set { OutputMessage = value; }
        }

        /// <summary>
        /// The error the save failed with, if any.
        /// </summary>
        public System.Exception Exception { get; set; }
    }
}
