namespace Allabex.Core.Utils
{
    /// <summary>
    /// A function of five arguments (for calls passed to another thread by Invoke).
    /// </summary>
    public delegate TResult FuncIIIII<in T1, in T2, in T3, in T4, in T5, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
}
