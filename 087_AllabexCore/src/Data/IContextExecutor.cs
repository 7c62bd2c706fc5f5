using System;
using System.Threading.Tasks;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Runs calls on a <typeparamref name="T"/> (an adapter or its proxy) made for another data
    /// source than the current one.
    /// </summary>
    public interface IContextExecutor<T>
    {
        Task<TResult> ExecuteAsync<TResult>(DataSource dataSource, Func<T, Task<TResult>> func);
    }
}
