/*
 * Wraps the update server's HTTP endpoints as typed calls, each of which builds its own
 * QueryStringParameters and hands them to a transfer helper together with an Endpoints constant.
 * There are three kinds of result. GetString is used for text replies. The private GetBytes
 * buffers a whole reply stream into an array. DownloadFile writes the reply to a local path and
 * can report progress through a callback. The XPKS and shared-file loaders first create the target
 * file's folder through CreateFolder, and LoadSharedFile turns transfer and disk failures into a
 * false result. No state is kept between calls beyond the HttpClient given to the base class.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SetupSrv.ApiClient.HttpApiClient;
using Allabex.SetupSrv.ApiClient.Interfaces;

namespace Allabex.SetupSrv.ApiClient;

/// <summary>
/// Typed HTTP client of the update server; the HttpClient comes from the factory set up by
/// SetupSrvServiceExtender, with the base address from UpdateDatabaseSettings.
/// </summary>
public class SrvUpdateApiClient : BaseApiClient, ISetupSrvApiClient
{
	public SrvUpdateApiClient(HttpClient httpClient) : base(httpClient)
	{
	}

	public Task<string> GetNewHash(string guid, string fileName, string db, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("guid", guid);
		parameters.Add("fileName", fileName);
		parameters.Add("db", db);
		return GetString(Endpoints.GET_HASH_NEW, parameters, cancellationToken);
	}

	/// <summary>
	/// Unlike LoadXpksFile and LoadSharedFile, this method creates no folder before calling
	/// DownloadFile; fullName is passed unchanged as the local target.
	/// </summary>
	public Task GetNewFile(string fullName, string guid, string fileName, string db, CancellationToken cancellationToken = default, Func<int, Task> progressCallback = null)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("guid", guid);
		parameters.Add("fileName", fileName);
		parameters.Add("db", db);
		return DownloadFile(fullName, Endpoints.GET_FILE_NEW, parameters, progressCallback, cancellationToken);
	}

	/// <summary>
	/// The three int arguments go through an Add overload taking ints, while version and build are
	/// sent as given, so a null string reaches Add unchanged.
	/// </summary>
	public Task<byte[]> GetPackageList(int dbType, int dbms, int packageType, string version, string build, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("dbType", dbType);
		parameters.Add("dbms", dbms);
		parameters.Add("packageType", packageType);
		parameters.Add("version", version);
		parameters.Add("build", build);
		return GetBytes(Endpoints.GET_PACKAGE_LIST, parameters, cancellationToken);
	}

	public Task<string> GetMinInstallVersionBuild(int dbType, int dbms, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("dbType", dbType);
		parameters.Add("dbms", dbms);
		return GetString(Endpoints.GET_NEW_INSTALL_VERSION_BUILD, parameters, cancellationToken);
	}

	public Task<string> GetXpksHash(string fileName, int dbms, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("fileName", fileName);
		parameters.Add("dbms", dbms);
		return GetString(Endpoints.GET_XPKS_HASH, parameters, cancellationToken);
	}

	public Task LoadXpksFile(string fileName, int dbms, string localFileName, CancellationToken cancellationToken = default, Func<int, Task> progressCallback = null)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("fileName", fileName);
		parameters.Add("dbms", dbms);
		// Creating the folder first lets DownloadFile write to a path like "xpks\pg\a.xpks" whose
		// directories do not exist yet. A failure here throws synchronously, before any request is
		// made.
		CreateFolder(localFileName);
		return DownloadFile(localFileName, Endpoints.GET_XPKS_FILE, parameters, progressCallback, cancellationToken);
	}

	public Task<byte[]> GetXpksFileList(string dbmsTypeName, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("dbmsType", dbmsTypeName);
		return GetBytes(Endpoints.GET_XPKS_FILE_LIST, parameters, cancellationToken);
	}

	public Task<string> GetXpksRemoteInfo(string path, int dbms, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("path", path);
		parameters.Add("dbms", dbms);
		return GetString(Endpoints.GET_XPKS_INFO, parameters, cancellationToken);
	}

	public Task<string> GetSharedHash(string fileName, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("fileName", fileName);
		return GetString(Endpoints.GET_SHARED_HASH_ACTUAL, parameters, cancellationToken);
	}

	/// <summary>
	/// Only HttpRequestException and IOException become false. Both are caught around the folder
	/// creation as well as the download. Cancellation and any other exception still propagate to
	/// the caller.
	/// </summary>
	public async Task<bool> LoadSharedFile(string fileName, string localFileName, CancellationToken cancellationToken = default, Func<int, Task> progressCallback = null)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("fileName", fileName);
		try
		{
			CreateFolder(localFileName);
			await DownloadFile(localFileName, Endpoints.GET_SHARED_FILE_ACTUAL, parameters, progressCallback, cancellationToken).ConfigureAwait(false);
			return true;
		}
		catch (HttpRequestException)
		{
			return false;
		}
		catch (IOException)
		{
			return false;
		}
	}

	public Task<string> GetPackageByGuid(string guid, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("guid", guid);
		return GetString(Endpoints.GET_PACKAGE_INFO, parameters, cancellationToken);
	}

	public Task<byte[]> GetComplexList(int dbms, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("dbms", dbms);
		return GetBytes(Endpoints.GET_PRODUCTS, parameters, cancellationToken);
	}

	/// <summary>
	/// The server's string reply is not read. The returned Task only tells the caller that the
	/// request has finished or has failed.
	/// </summary>
	public Task SendInstallInfo(string guid, int state, int dbms, CancellationToken cancellationToken = default)
	{
		var parameters = new QueryStringParameters();
		parameters.Add("guid", guid);
		parameters.Add("state", state);
		parameters.Add("dbms", dbms);
		return GetString(Endpoints.SAVE_INSTALL_INFO, parameters, cancellationToken);
	}

	/// <summary>
	/// The whole response body is copied into memory before it is returned, so an empty body gives
	/// an empty array. Both the response stream and the buffer are disposed when the method ends.
	/// </summary>
	private async Task<byte[]> GetBytes(string relativeUrl, QueryStringParameters parameters, CancellationToken cancellationToken)
	{
		using var stream = await ExecuteStreamAsync(relativeUrl, parameters, cancellationToken).ConfigureAwait(false);
		using var memory = new MemoryStream();
		await stream.CopyToAsync(memory, cancellationToken).ConfigureAwait(false);
		return memory.ToArray();
	}

	private static void CreateFolder(string fileName)
	{
		// For a bare name such as "a.xpks", GetDirectoryName gives an empty string and no folder
		// is created. For "C:\cache\a.xpks" it gives "C:\cache", and CreateDirectory leaves an
		// existing folder as it is.
		var folder = Path.GetDirectoryName(fileName);
		if (!string.IsNullOrEmpty(folder))
			Directory.CreateDirectory(folder);
	}
}
