using System;
using System.Collections.Generic;

namespace Allabex.Svod.Utils.Validation
{
    /// <summary>
    /// The result of the validation of an object: whether it passed and the messages the validation
    /// (and the work done after it) left for the user.
    /// </summary>
    public class ObjectValidateResult
    {
        public ObjectValidateResult()
        {
            Messages = new List<string>();
            IsValid = true;
        }

        /// <summary>The object passed the validation.</summary>
        public virtual bool IsValid { get; set; }

        /// <summary>Messages for the user.</summary>
        public List<string> Messages { get; private set; }

        /// <summary>The messages as one text, one message a line, for a message box.</summary>
        public virtual string GetMessageForChooseBox()
        {
            return string.Join(Environment.NewLine, Messages);
        }
    }
}
