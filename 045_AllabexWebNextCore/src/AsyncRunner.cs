/*
 * Runs an action on a background task with a service resolved from a new child Autofac scope.
 */
using System;
using System.Threading.Tasks;
using Autofac;

namespace Allabex.WebNext.Core
{
	public class AsyncRunner : IAsyncRunner
	{
		private readonly ILifetimeScope m_parentScope;

		public AsyncRunner(ILifetimeScope parentScope)
		{
			m_parentScope = parentScope;
		}

		public void Run<T>(Action<T> action)
		{
			Task.Factory.StartNew(() =>
			{
				// Disposing the scope ends the resolved service's lifetime once the action
				// returns.
				using (var scope = m_parentScope.BeginLifetimeScope())
				{
					var service = scope.Resolve<T>();

					action.Invoke(service);
				}
			});
		}
	}
}
