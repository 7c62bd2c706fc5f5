/*
 * Holds the URL, bearer token and timeout in seconds (default 60), bound from the configuration
 * section named after the class.
 */
namespace Allabex.WebNext.GZ.Service.DocValidationService
{
	public class DocValidationServiceSettings
	{
		public const string NAME = nameof(DocValidationServiceSettings);
		public string Url { get; set; }
		public string Token { get; set; }
		public int Timeout { get; set; } = 60;
	}
}
