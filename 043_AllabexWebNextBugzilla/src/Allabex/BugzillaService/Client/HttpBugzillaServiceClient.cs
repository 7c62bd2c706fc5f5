using System.Text;
using Allabex.BugzillaService.Common;
using Allabex.BugzillaService.Common.Dtos;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Allabex.BugzillaService.Client;

/// <summary>
/// Client of the bug tracker service: its users and products, reading, submitting and commenting
/// bugs. A refused call throws HttpRequestException with the service's message.
/// </summary>
public class HttpBugzillaServiceClient
{
    private static readonly JsonSerializerSettings JSON = new()
    {
        ContractResolver = new CamelCasePropertyNamesContractResolver()
    };

    private readonly HttpClient m_httpClient;

    public HttpBugzillaServiceClient(HttpClient httpClient)
    {
        m_httpClient = httpClient;
    }

    /// <summary>
    /// The service answers and lets this application in.
    /// </summary>
    public Task<bool> CheckAccess(CancellationToken cancellationToken = default)
    {
        return GetAsync<bool>("api/access", cancellationToken);
    }

    public Task<List<UserItem>> GetUsers(CancellationToken cancellationToken = default)
    {
        return GetAsync<List<UserItem>>("api/users", cancellationToken);
    }

    public Task<List<Product>> GetProducts(CancellationToken cancellationToken = default)
    {
        return GetAsync<List<Product>>("api/products", cancellationToken);
    }

    /// <summary>
    /// Components, versions and milestones of the product.
    /// </summary>
    public Task<ProductCvmDto> GetProductCVM(int productId, CancellationToken cancellationToken = default)
    {
        return GetAsync<ProductCvmDto>($"api/products/{productId}/cvm", cancellationToken);
    }

    public Task<BugModel> GetBugById(int bugId, CancellationToken cancellationToken = default)
    {
        return GetAsync<BugModel>($"api/bugs/{bugId}", cancellationToken);
    }

    /// <summary>
    /// Submits a new bug; gives the id the tracker gave it.
    /// </summary>
    public Task<int> SubmitBug(BugModel bug, CancellationToken cancellationToken = default)
    {
        return PostAsync<int>("api/bugs", bug, cancellationToken);
    }

    /// <summary>
    /// Adds a comment to the bug; gives the id of the comment.
    /// </summary>
    public Task<int> AddCommentToBugAsync(BugCommentModel comment, CancellationToken cancellationToken = default)
    {
        return PostAsync<int>($"api/bugs/{comment.BugId}/comments", comment, cancellationToken);
    }

    /// <summary>
    /// Report of the bugs of the employee of the identifier.
    /// </summary>
    public Task<RelationalOutcomeDto> GetEmployeBugs(EmployeAdapterDto request, CancellationToken cancellationToken = default)
    {
        return PostAsync<RelationalOutcomeDto>("api/reports/employee-bugs", request, cancellationToken);
    }

    /// <summary>
    /// Report of the tests of the employee of the identifier.
    /// </summary>
    public Task<RelationalOutcomeDto> GetEmployeTests(EmployeAdapterDto request, CancellationToken cancellationToken = default)
    {
        return PostAsync<RelationalOutcomeDto>("api/reports/employee-tests", request, cancellationToken);
    }

    /// <summary>
    /// List of the test reports of the employee of the identifier.
    /// </summary>
    public Task<RelationalOutcomeDto> GetEmployeTestsList(EmployeAdapterDto request, CancellationToken cancellationToken = default)
    {
        return PostAsync<RelationalOutcomeDto>("api/reports/employee-tests-list", request, cancellationToken);
    }

    private async Task<T> GetAsync<T>(string path, CancellationToken cancellationToken)
    {
        using var response = await m_httpClient.GetAsync(path, cancellationToken);
        return await ReadAsync<T>(response, cancellationToken);
    }

    private async Task<T> PostAsync<T>(string path, object body, CancellationToken cancellationToken)
    {
        using var content = new StringContent(JsonConvert.SerializeObject(body, JSON), Encoding.UTF8, "application/json");
        using var response = await m_httpClient.PostAsync(path, content, cancellationToken);
        return await ReadAsync<T>(response, cancellationToken);
    }

    private static async Task<T> ReadAsync<T>(HttpResponseMessage response, CancellationToken cancellationToken)
    {
        var text = await response.Content.ReadAsStringAsync(cancellationToken);
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"Сервис багзиллы ответил {(int)response.StatusCode}: {text}", null, response.StatusCode);
        return JsonConvert.DeserializeObject<T>(text, JSON);
    }
}
