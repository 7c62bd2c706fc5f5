/*
 * Holds the base URL and the timeout in seconds for the update service.
 */
namespace Allabex.SetupSrv.ApiClient.Properties;

public class UpdateDatabaseSettings
{
	public const string NAME = "UpdateDatabaseSettings";
	public string Url { get; set; } = string.Empty;
	public int Timeout { get; set; }
}
