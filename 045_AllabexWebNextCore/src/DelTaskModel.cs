/*
 * Holds one string field, rid, and nothing else.
 */
namespace Allabex.WebNext.Core
{
    public class DelTaskModel
    {
        public string rid;
    }

}
