/*
 * Adds a SQL query and an as-text flag to the database connection request.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class SqlManagerExecuteRequestDto : AuthRequestDto
    {
        public string sqlQuery { get; set; }

        public bool asText { get; set; }
    }
}
