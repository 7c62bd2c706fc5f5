/*
 * Delegate type for an asynchronous call that yields a string for a uri.
 */
using System.Threading.Tasks;

namespace Allabex.SMU.Utils
{
    public delegate Task<string> GetContentAsync(string uri);
}
