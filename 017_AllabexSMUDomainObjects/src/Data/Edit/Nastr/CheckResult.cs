/*
 * Result whose Check flag only the integer constructor sets; the other constructors leave it
 * false.
 */
using System;
using System.Xml.Serialization;

namespace Allabex.SMU.DomainObjects.Data.Edit.Nastr
{
    [Serializable]
    public class CheckResult : BaseResult
    {
        public CheckResult()
        { }

        public CheckResult(System.Exception exception) : base(exception)
        { }

        public bool Check { get; private set; }

        public CheckResult(int check)
        {
            // Nonzero means true: 1 or -5 give true, only 0 gives false.
            Check = check != 0;
        }
    }
}
