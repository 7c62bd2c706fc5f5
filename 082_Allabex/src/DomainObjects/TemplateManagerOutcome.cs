using System;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// State of the print template manager screen, handed to the web client as it is.
    /// </summary>
    [Serializable]
    public class TemplateManagerOutcome
    {
    }
}
