namespace Allabex.Scim.Services;

/// <summary>
/// The application complex, read from the application's database through <see cref="ScimAdapter"/>.
/// </summary>
public class ApplService : IApplService
{
    private readonly ScimAdapter m_adapter;

    public ApplService(ScimAdapter adapter)
    {
        m_adapter = adapter;
    }

    public Task<int?> GetComplexIdAsync(CancellationToken cancellationToken)
    {
        return m_adapter.GetComplexIdAsync(cancellationToken);
    }
}
