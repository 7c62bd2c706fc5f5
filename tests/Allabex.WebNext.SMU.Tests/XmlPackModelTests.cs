using System.IO.Compression;
using Allabex.WebNext.SMU.Models;
using Xunit;

namespace Allabex.WebNext.SMU.Tests;

public class XmlPackModelTests
{
	/// <summary>
	/// A zipped register answer is unpacked into a new folder of the work folder, named by the returned id.
	/// </summary>
	[Fact]
	public async Task ZippedAnswerIsUnpackedIntoANewFolderOfTheWorkFolder()
	{
		var root = Path.Combine(Path.GetTempPath(), "smu_" + Guid.NewGuid().ToString("N"));
		try
		{
			using var zip = new MemoryStream();
			using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
			using (var writer = new StreamWriter(archive.CreateEntry("answer.xml").Open()))
				writer.Write("<answer/>");

			var paths = new PathModel(root);
			var name = await new XmlPackModel(paths).UnPackXmlFilesAsync(zip.ToArray());

			Assert.True(Guid.TryParse(name, out _));
			Assert.Equal("<answer/>", File.ReadAllText(Path.Combine(paths.GetPath(name), "answer.xml")));
		}
		finally
		{
			if (Directory.Exists(root))
				Directory.Delete(root, true);
		}
	}
}
