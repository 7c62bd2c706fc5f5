/*
 * Serves crypto module installers from the CryptoModules folder under the front-end root given to
 * Init. Init must run before either handler, because until then the folder path is the placeholder
 * text. GetVersion reads os, arch, mod and ext from the JSON body, finds files named after the
 * module with a version and those suffixes, and reports the highest version. GetFile streams a
 * named file from the same folder. Both handlers turn failures into 404 responses with a message
 * and pass the exception to the optional logging delegate.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;
using System.Linq;
using System.Text.RegularExpressions;

namespace Allabex.CryptoModule.Web
{
	public static class Module
	{
		private static string _moduleName = "Allabex.CryptoModule";
		private static string _moduleDir = "not_defined";
		private static string _rootPath = "not_defined";
		/// <summary>Инициализация класса</summary>
		/// <param name="rootDirectoryPath">Полный путь к папке фронтенд-приложения</param>
		public static void Init(string rootDirectoryPath) {
			_rootPath = rootDirectoryPath;
			_moduleDir = Path.Combine(_rootPath, "CryptoModules");
		}
		/// <summary>Отдает запрос версии криптомодуля</summary>
		public static async Task<IActionResult> GetVersion(HttpContext ctx, LogError logErrorDelegate = null) {
			try {
				// Default System.Text.Json options are case-sensitive, so the keys must be exactly
				// os, arch, mod and ext. A body of null leaves req null, and the exception this
				// causes ends in the 404 branch.
				GetVersionParams req = await JsonSerializer.DeserializeAsync<GetVersionParams>(ctx.Request.Body).ConfigureAwait(false);
				string os = string.IsNullOrEmpty(req.os) ? "" : "_" + req.os;
				string arch = string.IsNullOrEmpty(req.arch) ? "" : "_" + req.arch;
				string mod = string.IsNullOrEmpty(req.mod) ? "" : "_" + req.mod;
				string ext = string.IsNullOrEmpty(req.ext) ? "" : "." + req.ext;
				// Group 1 captures the full version, e.g. "1.2.10-beta" from
				// "Allabex.CryptoModule_1.2.10-beta_win_x64.exe"; empty request fields drop their
				// segment from the name.
				string regexPattern = $"{_moduleName}_((\\d+)[.](\\d+)[.](\\d+)(?:-(.+))?){Regex.Escape(os)}{Regex.Escape(arch)}{Regex.Escape(mod)}{Regex.Escape(ext)}";
				// The wildcard also matches names the regex rejects; those are filtered before sorting.
				string searchPattern = $"{_moduleName}_*{Path.GetFileName(os + arch + mod + ext)}";
				string[] fileList = Directory.GetFiles(_moduleDir, searchPattern, SearchOption.TopDirectoryOnly);
				if (fileList.Length == 0) {
					// With no candidate files the result has fileExist false and null version and
					// fileName.
					return new JsonResult(new GetVersionResult());
				}
				string file = fileList
					.Where(s => Regex.IsMatch(Path.GetFileName(s), regexPattern, RegexOptions.IgnoreCase))
					.OrderByDescending(s => Regex.Replace(s, @"\d+", nf => nf.Value.PadLeft(10, '0')))
					.FirstOrDefault();
				// The newest file among those matching the regex is taken; if none match, an empty
				// result is returned.
				if (file != null) {
					FileInfo fileInfo = new FileInfo(file);
					Match m = Regex.Match(fileInfo.Name, regexPattern, RegexOptions.IgnoreCase);
					if (m.Success) {
						if (m.Groups.Count < 1) {
							Exception e0 = new Exception("Проблема с шаблоном имени файла крипто модуля!");
							logErrorDelegate?.Invoke(e0, $"GetVersion()");
							return new ObjectResult(e0.Message) { StatusCode = 500 };
						}
						string version = m.Groups[1].Value;
						// fileName is the text the regex matched within the file name, not the
						// full path.
						return new JsonResult(new GetVersionResult() {
							version = version,
							fileName = m.Value,
							fileExist = true
						});
					}
				}
			} catch (Exception e) {
				logErrorDelegate?.Invoke(e, "GetVersion()");
				return new ObjectResult("Не удалось найти подходящую версию криптомодуля!") { StatusCode = 404 };
			}
			// Reached when no file name matches the full pattern.
			return new JsonResult(new GetVersionResult());
		}
		/// <summary>Отдает запрашиваемый файл криптомодуля</summary>
		public static async Task<IActionResult> GetFile(HttpContext ctx, LogError logErrorDelegate = null) {
			string fileName;
			try {
				// Any deserialization failure, such as an empty or non-JSON body, falls back to
				// the last segment of the request path.
				File req = await JsonSerializer.DeserializeAsync<File>(ctx.Request.Body).ConfigureAwait(false);
				fileName = req.fileName;
			} catch (Exception) {
				string path = ctx.Request.Path.Value;
				string[] ff = path.Split('/');
				fileName = ff[ff.Length - 1];
			}
			// Stripping directory parts keeps the lookup inside the module folder. A missing
			// fileName gives null here, and the open below then fails and returns 404.
			fileName = Path.GetFileName(fileName);
			try {
				FileStream stream = new FileStream(Path.Combine(_moduleDir, fileName), FileMode.Open, FileAccess.Read);
				// FileStreamResult takes over the stream and disposes it after the response is
				// written.
				FileStreamResult fileStreamResult = new(stream, "application/octet-stream") {
					FileDownloadName = fileName
				};
				return fileStreamResult;
			} catch (Exception ex) {
				logErrorDelegate?.Invoke(ex, $"GetFile()");
				return new ObjectResult("Не удалось получить установочный файл криптомодуля!") { StatusCode = 404 };
			}
		}
		public delegate void LogError(Exception e, string message);
		public class GetVersionResult {
			public string version;
			public string fileName;
			public bool fileExist;
		}
		public class File {
			public string fileName { get; set; }
		}
		public class GetVersionParams {
			public string os { get; set; }
			public string arch { get; set; }
			public string mod { get; set; }
			public string ext { get; set; }
		}
	}
}
