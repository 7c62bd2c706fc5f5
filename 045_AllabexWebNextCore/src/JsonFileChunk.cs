/*
 * Describes one chunk by its part number, its size as a long and an error text.
 */
namespace Allabex.WebNext.Core
{
    public class JsonFileChunk
    {
        public int partnumber;
        public long size;
        public string error;
    }
}
