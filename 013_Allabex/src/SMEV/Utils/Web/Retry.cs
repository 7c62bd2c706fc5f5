namespace Allabex.SMEV.Utils.Web;

/// <summary>
/// Runs an operation again when it fails with an error the predicate calls retryable, up to
/// retryCount tries in all, waiting a little longer before each new try; the last error is thrown.
/// </summary>
public class Retry
{
    private readonly Func<Exception, bool> m_isRetryable;
    private readonly int m_retryCount;

    public Retry(Func<Exception, bool> isRetryable, int retryCount)
    {
        m_isRetryable = isRetryable ?? throw new ArgumentNullException(nameof(isRetryable));
        m_retryCount = retryCount < 1 ? 1 : retryCount;
    }

    /// <summary>
    /// Pause before the second try; it doubles before each next one.
    /// </summary>
    private static readonly TimeSpan FirstDelay = TimeSpan.FromMilliseconds(200);

    public async Task<T> ExecuteAsync<T>(Func<Task<T>> operation)
    {
        var delay = FirstDelay;
        for (var attempt = 1; ; attempt++)
        {
            try
            {
                return await operation().ConfigureAwait(false);
            }
            catch (Exception ex) when (attempt < m_retryCount && m_isRetryable(ex) && !(ex is OperationCanceledException))
            {
                await Task.Delay(delay).ConfigureAwait(false);
                delay += delay;
            }
        }
    }
}
