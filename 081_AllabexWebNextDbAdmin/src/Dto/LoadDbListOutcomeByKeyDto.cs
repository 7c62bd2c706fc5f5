/*
 * Request that asks for a database list outcome by its key.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class LoadDbListOutcomeByKeyDto
    {
        public string key { get; set; }
    }
}
