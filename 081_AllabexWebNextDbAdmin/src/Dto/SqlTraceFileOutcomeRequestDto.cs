/*
 * Request wrapping the outcome of a SQL trace file.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using Allabex.DbAdmin.DomainObjects;

    public class SqlTraceFileOutcomeRequestDto
    {       
        public SqlTraceFileOutcome outcome { get; set; }
    }
}
