using System;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Builds a background handler for a command that gives a result of <typeparamref name="TResult"/>;
    /// the completion is told that result.
    /// </summary>
    public class BghBuilder<TResult> : BghBuilder
    {
        internal BghBuilder(Func<TResult> func, object owner)
            : base(Command(bghandler => func()), owner)
        {
        }

        /// <summary>
        /// What to do when the command completes: the completion state and the command's result
        /// (the default of <typeparamref name="TResult"/> when it gave none).
        /// </summary>
        public BghBuilder<TResult> OnCompleted(Action<CompleteState, TResult> completed)
        {
            base.OnCompleted((sender, state) =>
            {
                var handler = BackgroundHandler.Completing;
                var result = handler == null ? null : handler.Result;
                completed(state, result is TResult ? (TResult)result : default(TResult));
            });

            return this;
        }
    }
}
