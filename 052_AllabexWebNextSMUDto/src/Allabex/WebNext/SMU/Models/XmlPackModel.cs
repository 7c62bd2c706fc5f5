/*
 * Writes the zip archive held in a byte array out to a new folder, named by a fresh GUID and
 * resolved through PathModel.GetPath, and returns only that GUID name. Any folder already at that
 * path is deleted first.
 */
using Allabex.Archiver;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.SMU.Models;

public class XmlPackModel(PathModel pathModel)
{
	private readonly PathModel m_pathModel = pathModel;
	
	public async Task<string> UnPackXmlFilesAsync(byte[] bytes, CancellationToken cancellationToken = default)
	{
		var temp = Guid.NewGuid().ToString();
		var fullPath = m_pathModel.GetPath(temp);

		if (Directory.Exists(fullPath))
		{
			Directory.Delete(fullPath, recursive: true);
		}

		Directory.CreateDirectory(fullPath);

		await using var ms = new MemoryStream(bytes);

		ZipBuiltinArchiver innerZip = new((ILoggerFactory?)null);

		await innerZip.UnPackStreamArchiveAsync(ms, fullPath, cancellationToken);

		return temp;
	}
	
}
