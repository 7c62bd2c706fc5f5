/*
 * Groups an existing SqliteCache with four strings naming a cache, an id column, an object and a
 * close code.
 */
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core
{
    public class PrintAllParams
    {
        public SqliteCache OldSqliteCache;
        public string Cache;
        public string IdColumn;
        public string Object;
        public string CloseCode;
    }

}
