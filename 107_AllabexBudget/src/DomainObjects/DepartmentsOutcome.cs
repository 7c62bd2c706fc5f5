using System;
using Allabex.Core.Data;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// The departments panel of a user: every department with the state of its check box for the user
    /// (table 0: link, name, state; state 0 when not chosen).
    /// </summary>
    [Serializable]
    public class DepartmentsOutcome : RelationalOutcome
    {
    }
}
