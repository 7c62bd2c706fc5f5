namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// The other names the presenters give the complete states (each the same state as the member it returns), and the result of the operation whose completion is handled.
    /// </summary>
    public static class CompleteStateSynonyms
    {
        extension(CompleteState)
        {
            public static CompleteState Completed => CompleteState.Success;
            public static CompleteState Normal => CompleteState.Success;
            public static CompleteState OK => CompleteState.Success;
            public static CompleteState Ok => CompleteState.Success;
            public static CompleteState Successful => CompleteState.Success;
            public static CompleteState Successed => CompleteState.Success;
            public static CompleteState Complite => CompleteState.Success;
            public static CompleteState CompletedOK => CompleteState.Success;
            public static CompleteState Succeeded => CompleteState.Success;
            public static CompleteState Successfully => CompleteState.Success;
            public static CompleteState SUCCESS => CompleteState.Success;
            public static CompleteState CompleteWithoutError => CompleteState.Success;
            public static CompleteState BACKGROUND_TASK_OK => CompleteState.Success;
            /// <summary>A command that stopped short (returned false): the only state besides success a completion callback gets (a thrown error goes to the failure callback).</summary>
            public static CompleteState Fail => CompleteState.Canceled;
            public static CompleteState Error => CompleteState.Failed;
            public static CompleteState Cancel => CompleteState.Canceled;
        }

        /// <summary>
        /// The result of the operation whose completion callback runs now (the state is the one that
        /// callback is given): the result when it is a <typeparamref name="T"/>, else the handler itself
        /// when it is one (a callback that reads the handler's result), else the default.
        /// </summary>
        public static T GetResult<T>(this CompleteState state)
        {
            var handler = BackgroundHandler.Completing;
            if (handler == null)
                return default(T);
            if (handler.Result is T)
                return (T)handler.Result;
            if (handler is T)
                return (T)handler;
            return default(T);
        }

        /// <summary>The result of the operation whose completion callback runs now.</summary>
        public static object GetResult(this CompleteState state)
        {
            var handler = BackgroundHandler.Completing;
            return handler == null ? null : handler.Result;
        }
    }
}
