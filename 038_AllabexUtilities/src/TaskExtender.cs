/*
 * Reorders tasks by completion: the i-th task returned by Interleaved completes with whichever
 * input finished i-th. Each input gets a synchronous continuation that claims the next output slot
 * through a shared counter. The other members forward to Task's static helpers.
 */
namespace Allabex.Utilities
{
	public static class TaskExtender
	{
		public static Task<Task<T>>[] Interleaved<T>(this IEnumerable<Task<T>> tasks)
		{
			List<Task<T>> inputTasks = tasks.ToList(); // Clone a private copy

			TaskCompletionSource<Task<T>>[] results = new TaskCompletionSource<Task<T>>[inputTasks.Count];
			Task<Task<T>>[] outputTasks = new Task<Task<T>>[results.Length];

			for(int i = 0; i < results.Length; i++)
			{
				results[i] = new TaskCompletionSource<Task<T>>();
				outputTasks[i] = results[i].Task;
			} // for

			// Starts at -1 so the first Interlocked.Increment claims slot 0. With three inputs,
			// completions claim slots 0, 1 and 2 in finishing order.
			int nextTaskIndex = -1;
			Action<Task<T>>? continuation = completed =>
			{
				TaskCompletionSource<Task<T>> bucket = results[Interlocked.Increment(ref nextTaskIndex)];
				_ = bucket.TrySetResult(completed);
			};

			foreach(Task<T>? inputTask in inputTasks)
				inputTask.ContinueWith(continuation, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);

			return outputTasks;
		}

		public static Task CompletedTask => Task.CompletedTask;
		public static Task<TResult> FromResult<TResult>(TResult result) => Task.FromResult(result);
		public static Task FromException(Exception exception) => Task.FromException(exception);
		public static Task Delay(int delay, CancellationToken cancellationToken = default) => Task.Delay(delay, cancellationToken);
	}
}
