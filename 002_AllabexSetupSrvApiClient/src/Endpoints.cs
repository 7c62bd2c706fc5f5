/*
 * Holds the relative request paths of the update service's endpoints as string constants, meant to
 * be combined with a configured base address.
 */
namespace Allabex.SetupSrv.ApiClient;

/// <summary>
/// The paths have no leading slash, so against a base ending in '/', such as .../app/, they resolve
/// to .../app/SrvUpdateService/...; a leading slash would drop the app segment.
/// </summary>
public class Endpoints
{
	// SrvUpdateService
	
	public const string GET_CONTAINER_LIST = "SrvUpdateService/Update.mvc/GetContainerList";
	public const string GET_SHARED_FILE_ACTUAL = "SrvUpdateService/Update.mvc/GetSharedFileActual";
	public const string GET_SHARED_HASH_ACTUAL = "SrvUpdateService/Update.mvc/GetSharedHashActual";
	public const string GET_HASH_NEW = "SrvUpdateService/Update.mvc/GetHash_New";
	public const string GET_FILE_NEW = "SrvUpdateService/Update.mvc/GetFile_New";
	public const string GET_PACKAGE_LIST = "SrvUpdateService/Update.mvc/GetPackageList";
	public const string GET_PRODUCTS = "SrvUpdateService/Update.mvc/GetProducts";
	public const string GET_XPKS_FILE_LIST = "SrvUpdateService/Update.mvc/GetXpksFileList";
	public const string GET_XPKS_HASH = "SrvUpdateService/Update.mvc/GetXpksHash";
	public const string GET_XPKS_FILE = "SrvUpdateService/Update.mvc/GetXPKSFile";
	public const string GET_XPKS_INFO = "SrvUpdateService/Update.mvc/GetXPKSInfo";
	public const string GET_PACKAGE_INFO = "SrvUpdateService/Update.mvc/GetPackageInfo";
	public const string GET_NEW_INSTALL_VERSION_BUILD = "SrvUpdateService/Update.mvc/GetNewInstallVersionBuild";
	public const string SAVE_INSTALL_INFO = "SrvUpdateService/Update.mvc/SaveInstallInfo";
	public const string SAVE_LOG = "SrvUpdateService/Update.mvc/SaveLog";
}
