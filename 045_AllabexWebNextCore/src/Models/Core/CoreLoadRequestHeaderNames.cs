namespace Allabex.WebNext.Core.Models.Core;
/// <summary>
/// Имена заголовков запросов.
/// </summary>
public static class CoreLoadRequestHeaderNames
{
	/// <summary>
	/// Кастомный заголовок для передачи урла прямого подключения к BE для AppRoot из AS и ND.
	/// </summary>
	public const string END_POINT_URL_HEADER_NAME = "X-Ks-End-Point-Url";

	/// <summary>
	/// Кастомный заголовок для передачи ключа источника данных для AppRoot из AS и ND.
	/// Необходимо для различия кэшей по batcache AppRoot с разными источниками.
	/// </summary>
	public const string DATA_SOURCE_KEY_HEADER_NAME = "X-Ks-Data-Source-Key";

	/// <summary>
	/// Кастомный заголовок для трейсинга WCF-запросов на всех этапах через end-to-end.
	/// </summary>
	public const string REQUEST_ID_HEADER_NAME = "X-Ks-Request-Id-Key";

	/// <summary>
	/// Заголовок для хранения состояния типа нода. AS или ND. На какую сторону/порт идет запрос.
	/// </summary>
	public const string NODE_TYPE_HEADER_NAME = "X-Ks-Node-Type";

	/// <summary>
	/// Заголовок для хранения состояния оригинального имени файла.
	/// </summary>
	public const string FILENAME_HEADER_NAME = "X-Ks-Filename";

	/// <summary>
	/// Заголовок для хранения состояния хэша сессии.
	/// </summary>
	public const string SESSION_ID_HASH_HEADER_NAME = "X-Ks-Session-Id-Hash";
}
