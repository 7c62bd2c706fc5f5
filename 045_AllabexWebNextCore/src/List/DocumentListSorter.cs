/*
 * Names one sort column and its direction as plain strings.
 */
namespace Allabex.WebNext.Core.List
{
    public class DocumentListSorter
    {
        public string property;
        public string direction;
    }
}
