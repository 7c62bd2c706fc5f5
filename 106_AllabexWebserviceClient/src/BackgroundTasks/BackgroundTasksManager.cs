namespace Allabex.Webservice.Client.BackgroundTasks;

/// <summary>
/// Runs the calls that hand work to a background tasks service. A call gets the manager's own token,
/// cancelled when the manager is disposed (the application stops); the caller's token only ends the
/// caller's wait for it.
/// </summary>
public class BackgroundTasksManager : IDisposable
{
    private readonly CancellationTokenSource m_stopping = new();

    public async Task<T> RunAsync<T>(Func<CancellationToken, Task<T>> run, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return await run(m_stopping.Token).WaitAsync(cancellationToken).ConfigureAwait(false);
    }

    public void Dispose()
    {
        m_stopping.Cancel();
        m_stopping.Dispose();
    }
}
