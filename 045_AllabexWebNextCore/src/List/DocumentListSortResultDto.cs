/*
 * Reports only whether a sort request succeeded.
 */
namespace Allabex.WebNext.Core.List
{
    public class DocumentListSortResultDto
    {
        public bool success;
    }
}
